using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;
using QuickSMS.Entities;
using Xunit;
using static QuickSMS.BusinessAccess.GlobalFunctions;

namespace QuickSMS.BusinessAccess.Tests
{
    public class MailAndSmsTests
    {
        /// <summary>
        /// The script path is relative to the test output folder; {0} is replaced by the free port.
        /// </summary>
        private static readonly string Gateway = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/SmsGateway/sms_gateway.py") + " {0}";
        /// <summary>
        /// The Maildir path is appended after these arguments, so box decides where the server
        /// stores mail.
        /// </summary>
        private const string Smtp = "-m aiosmtpd -n -l 127.0.0.1:{0} -c aiosmtpd.handlers.Mailbox ";
        /// <summary>
        /// A new folder for each test instance, so mail from other tests never shows up here.
        /// </summary>
        private readonly string box = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        // The one mail kept in box, taken out.
        private string SentMail()
        {
            // Single fails on zero or several mails, so each send must have delivered exactly one.
            string file = Directory.GetFiles(Path.Combine(box, "new")).Single(), mail = File.ReadAllText(file);
            File.Delete(file);
            return mail;
        }

        [Fact]
        public void SendMailWithTheCompanySettingsReachesTheServer()
        {
            using (var smtp = new LocalServer(Smtp + box))
            {
                long companyId = Db.NewCompany();
                BeanHelper.EmailSettingsBean.EmailSettingsObject = new EmailSettings { CompanyId = companyId, SMTPUserName = "office@quicksms.test", SMTPPassword = Encrypt("pw"), SMTPServer = "127.0.0.1", SMTPPort = smtp.Port };
                BeanHelper.EmailSettingsBean.InsertRecord();

                string sErr = null;
                // The recipients are separated by semicolons here, and the To header joins them
                // with commas; the cid:imglogo reference matches the content-ID part checked
                // below.
                Assert.True(SendMail((int)companyId, "ann@example.com;ben@example.com", "Your offer", "<p>Hello Ann</p><img src=\"cid:imglogo\"/>", ref sErr), sErr);
                Assert.Equal("", sErr);
                string mail = SentMail();
                Assert.Contains("From: office@quicksms.test", mail);
                Assert.Contains("To: ann@example.com, ben@example.com", mail);
                Assert.Contains("Subject: Your offer", mail);
                Assert.Contains("<p>Hello Ann</p>", mail);
                Assert.Contains("content-ID: <imglogo>", mail);

                // A second mail in the same process holds only its own body and logo.
                Assert.True(SendMail((int)companyId, "cy@example.com", "Follow-up", "<p>Hi Cy</p>", ref sErr), sErr);
                mail = SentMail();
                Assert.Contains("<p>Hi Cy</p>", mail);
                // The second mail holds exactly one logo part, so nothing from the first send is
                // carried into it.
                Assert.Single(Regex.Matches(mail, "content-ID: <imglogo>"));

                sErr = "untouched";
                // A new company has no mail settings: SendMail returns false, leaves sErr as it
                // was and sends nothing.
                Assert.False(SendMail((int)Db.NewCompany(), "ann@example.com", "No settings", "x", ref sErr));
                Assert.Equal("untouched", sErr);
                Assert.Empty(Directory.GetFiles(Path.Combine(box, "new")));
            }
        }

        [Fact]
        public void SendMailWithGivenSmtpSettingsReachesTheServer()
        {
            using (var smtp = new LocalServer(Smtp + box))
            {
                var message = new MailMessage("office@quicksms.test", "cy@example.com", "Reminder", "Your parcel is here");
                string sError = null;
                Assert.True(SendMail(message, "office@quicksms.test", "pw", "127.0.0.1", smtp.Port, false, ref sError), sError);
                string mail = SentMail();
                Assert.Contains("To: cy@example.com", mail);
                Assert.Contains("Subject: Reminder", mail);
                Assert.Contains("Your parcel is here", mail);
            }
        }

        [Fact]
        public void SendSMSFillsTheGatewayUrlAndReturnsItsAnswerOrTheError()
        {
            using (var gateway = new LocalServer(Gateway))
            {
                // Each bracketed placeholder in the URL is replaced by the matching argument.
                string api = "http://127.0.0.1:" + gateway.Port + "/sendsms?user=[User]&password=[Password]&mobile=[Mobile]&senderid=[SenderId]&message=[SMS]";
                string sErr = null;
                string answer = SendSMS(api, "quick", "pw", "QUICKSMS", "+254722000001", "Hello Ann & Ben", ref sErr);
                // The "&" is missing from the message the gateway echoes back, and the same answer
                // is also written into sErr.
                Assert.Equal("{\"status\": \"accepted\", \"mobile\": \"+254722000001\", \"senderid\": \"QUICKSMS\", \"message\": \"Hello Ann  Ben\"}", answer);
                Assert.Equal(answer, sErr);
            }
            // Nothing listens on port 1, so SendSMS returns "" and the error text ends with ", "
            // followed by the URL.
            string unreachable = "http://127.0.0.1:1/sendsms?mobile=[Mobile]&message=[SMS]", error = null;
            Assert.Equal("", SendSMS(unreachable, "quick", "pw", "QUICKSMS", "254722000001", "Hello", ref error));
            Assert.EndsWith(", " + unreachable, error);
        }
    }
}
