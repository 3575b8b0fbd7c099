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
            int companyId = (int)Db.NewCompany();
            BeanHelper.SMSSettingsBean.SMSSettingsObject = new SMSSettings { CompanyId = companyId, UserName = "gw", UserPassword = "pw", SenderId = "QUICK" };
            BeanHelper.SMSSettingsBean.InsertRecord();
            BeanHelper.SMSSettingsBean.SMSSettingsObject = new SMSSettings { CompanyId = companyId, UserName = "gw2", UserPassword = "pw", SenderId = "QUICK" };
            BeanHelper.SMSSettingsBean.InsertRecord();

            DataTable settings = BeanHelper.SMSSettingsBean.GetRecord(companyId);
            Assert.Single(settings.Rows);
            Assert.Equal("gw2", settings.Rows[0]["UserName"]);
        }

        [Fact]
        public void EmailSettingsAreWrittenAnewForTheCompany()
        {
            long companyId = Db.NewCompany();
            BeanHelper.EmailSettingsBean.EmailSettingsObject = new EmailSettings { CompanyId = companyId, SMTPUserName = "a@example.com", SMTPServer = "mail", SMTPPort = 25 };
            BeanHelper.EmailSettingsBean.InsertRecord();
            BeanHelper.EmailSettingsBean.EmailSettingsObject = new EmailSettings { CompanyId = companyId, SMTPUserName = "b@example.com", SMTPServer = "mail", SMTPPort = 587, EnableSSL = true };
            BeanHelper.EmailSettingsBean.InsertRecord();

            DataTable settings = BeanHelper.EmailSettingsBean.GetRecord(companyId);
            Assert.Single(settings.Rows);
            Assert.Equal("b@example.com", settings.Rows[0]["SMTPUserName"]);
            Assert.Equal(587, settings.Rows[0]["SMTPPort"]);
            Assert.Equal(true, settings.Rows[0]["EnableSSL"]);
        }

        [Fact]
        public void LoggedErrorIsFoundByItsStack()
        {
            string stack = Db.Unique("at Page.Load() in 'Default.aspx.cs'");
            BeanHelper.QuickSMSErrorsBean.QuickSMSErrors = new QuickSMSErrors { FormName = "Default", ErrorDate = DateTime.Now, ErrorMessage = "boom", ErrorStack = stack };
            Assert.True(BeanHelper.QuickSMSErrorsBean.ExecuteData("I") > 0);

            Assert.True(BeanHelper.QuickSMSErrorsBean.IsExists(stack));
            Assert.False(BeanHelper.QuickSMSErrorsBean.IsExists(Db.Unique("at Unknown()")));
        }
    }
}
