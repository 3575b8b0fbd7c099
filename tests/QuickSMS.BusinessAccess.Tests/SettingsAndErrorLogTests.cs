/*
 * Checks that saving SMS or email settings a second time for a company leaves one row holding the
 * latest values, and that a logged error can be found again by its stack text.
 */
using System;
using System.Data;
using QuickSMS.Entities;
using Xunit;

namespace QuickSMS.BusinessAccess.Tests
{
    public class SettingsAndErrorLogTests
    {
        [Fact]
        public void SMSSettingsAreWrittenAnewForTheCompany()
        {
            var bean = BeanHelper.SMSSettingsBean;
            int companyId = (int)Db.NewCompany();
            bean.SMSSettingsObject = new SMSSettings { CompanyId = companyId, UserName = "gw", UserPassword = "pw", SenderId = "QUICK" };
            // The second InsertRecord call does not add a row: GetRecord then returns one row with
            // the later user name.
            bean.InsertRecord();
            bean.SMSSettingsObject = new SMSSettings { CompanyId = companyId, UserName = "gw2", UserPassword = "pw", SenderId = "QUICK" };
            bean.InsertRecord();

            DataTable settings = bean.GetRecord(companyId);
            Assert.Single(settings.Rows);
            Assert.Equal("gw2", settings.Rows[0]["UserName"]);
        }

        [Fact]
        public void EmailSettingsAreWrittenAnewForTheCompany()
        {
            var bean = BeanHelper.EmailSettingsBean;
            long companyId = Db.NewCompany();
            bean.EmailSettingsObject = new EmailSettings { CompanyId = companyId, SMTPUserName = "a@example.com", SMTPServer = "mail", SMTPPort = 25 };
            bean.InsertRecord();
            bean.EmailSettingsObject = new EmailSettings { CompanyId = companyId, SMTPUserName = "b@example.com", SMTPServer = "mail", SMTPPort = 587, EnableSSL = true };
            // The second insert wins here as well: port 587 and SSL replace the first values.
            bean.InsertRecord();

            DataTable settings = bean.GetRecord(companyId);
            Assert.Single(settings.Rows);
            Assert.Equal("b@example.com", settings.Rows[0]["SMTPUserName"]);
            Assert.Equal(587, settings.Rows[0]["SMTPPort"]);
            Assert.Equal(true, settings.Rows[0]["EnableSSL"]);
        }

        [Fact]
        public void LoggedErrorIsFoundByItsStack()
        {
            var bean = BeanHelper.QuickSMSErrorsBean;
            // A unique stack text, so IsExists cannot match a row left by another run.
            string stack = Db.Unique("at Page.Load() in 'Default.aspx.cs'");
            bean.QuickSMSErrors = new QuickSMSErrors { FormName = "Default", ErrorDate = DateTime.Now, ErrorMessage = "boom", ErrorStack = stack };
            // ExecuteData with "I" is expected to return a number above 0, and the row is then
            // found by its stack below.
            Assert.True(bean.ExecuteData("I") > 0);

            Assert.True(bean.IsExists(stack));
            // A stack text that was never logged is not found.
            Assert.False(bean.IsExists(Db.Unique("at Unknown()")));
        }
    }
}
