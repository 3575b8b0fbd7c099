/*
 * Checks the SMS and email scheduler beans against the database: insert, update, search, name
 * checks, drop-down lists, delete and the log summaries. Each test works on a new company, so rows
 * from other tests or runs do not change the expected results. Log rows are written with plain SQL
 * through Db.Sql, and the log searches then count them per schedule and status.
 */
using System;
using System.Data;
using QuickSMS.Entities;
using Xunit;

namespace QuickSMS.BusinessAccess.Tests
{
    public class SchedulerTests
    {
        /// <summary>
        /// Beans hold the object they write, so the object is set before InsertRecord, which
        /// returns the new id.
        /// </summary>
        private static long NewSMSSchedule(long companyId, string profileName, ref string sError)
        {
            BeanHelper.SMSSchedulerBean.SMSSchedulerObject = new SMSScheduler { CompanyId = companyId, ProfileName = profileName, SMSMessage = "Hello", SMSType = "Daily", SecondDiff = 86400 };
            return BeanHelper.SMSSchedulerBean.InsertRecord(ref sError);
        }

        private static long NewEmailSchedule(long companyId, string profileName)
        {
            BeanHelper.EmailSchedulerBean.EmailSchedulerObject = new EmailScheduler { CompanyId = companyId, ProfileName = profileName, EmailSubject = "News", EmailMessage = "<b>Hi</b>", SchedulerStartDate = new DateTime(2026, 3, 1) };
            return BeanHelper.EmailSchedulerBean.InsertRecord();
        }

        [Fact]
        public void SMSSchedulesAreKeptAndARefusedUpdateGivesTheDatabaseMessage()
        {
            var bean = BeanHelper.SMSSchedulerBean;
            long companyId = Db.NewCompany();
            string sError = null;
            long id = NewSMSSchedule(companyId, "Morning", ref sError);
            NewSMSSchedule(companyId, "Evening", ref sError);

            // The object is replaced as a whole, so fields left out here, such as SMSType, are not
            // kept from the insert.
            bean.SMSSchedulerObject = new SMSScheduler { SMSSchedulerId = id, CompanyId = companyId, ProfileName = "Morning", SMSMessage = "Good morning", IsApproved = true };
            Assert.Equal(id, bean.UpdateRecord(ref sError));
            Assert.Equal(true, bean.GetRecord(id)["IsApproved"]);
            bean.SMSSchedulerObject.ProfileName = "Evening";
            // "Evening" is already taken in this company, so the update returns 0, puts the
            // database message into sError and leaves the row unchanged.
            Assert.Equal(0, bean.UpdateRecord(ref sError));
            Assert.Contains("unique", sError);
            Assert.Equal("Morning", bean.GetRecord(id)["ProfileName"]);

            // The search text "good" finds "Good morning" in the message, regardless of case.
            Assert.Equal(new[] { "Morning" }, Db.Column(bean.SearchRecord(companyId.ToString(), "good"), "ProfileName"));
            // The name check ignores case, so "MORNING" finds the "Morning" row.
            Assert.Single(bean.CheckNameForInsert(companyId, "MORNING").Rows);
            // The update check leaves out the row with the given id, so a schedule keeping its own
            // name finds no clash.
            Assert.Empty(bean.CheckNameForUpdate(companyId, "Morning", id.ToString()).Rows);
            // The drop-down is sorted by profile name.
            Assert.Equal(new[] { "Evening", "Morning" }, Db.Column(bean.GetDropDown(companyId), "ProfileName"));
            bean.DeleteRecord(id);
            Assert.Null(bean.GetRecord(id));
        }

        [Fact]
        public void SMSLogIsSearchedAndDetailedByStatus()
        {
            long companyId = Db.NewCompany();
            string sError = null;
            long id = NewSMSSchedule(companyId, "Promo", ref sError);
            NewSMSSchedule(companyId, "Promo idle", ref sError);
            // Three logs for "Promo": two Sent and one Failed; "Promo idle" gets none.
            Db.Sql(string.Format("INSERT INTO SMSSchedulerLog (SMSSchedulerId, MobileNo, MessageStatus, SentDate) VALUES " +
                "({0}, '0722000001', 'Sent', '2026-03-01'), ({0}, '0722000002', 'Failed', '2026-03-02'), ({0}, '0722000003', 'Sent', '2026-03-03')", id));

            var bean = BeanHelper.SMSSchedulerBean;
            // With 0, "Promo idle" is listed with a count of 0; the counts include only logs with
            // status "Sent".
            DataTable all = bean.SearchLogRecord(companyId.ToString(), "promo", 0, "Sent");
            Assert.Equal(new[] { "Promo", "Promo idle" }, Db.Column(all, "ProfileName"));
            Assert.Equal(new[] { "2", "0" }, Db.Column(all, "Messages"));
            // With 1 and an empty status, only "Promo" is listed, and all 3 of its logs are
            // counted.
            Assert.Equal(new[] { "3" }, Db.Column(bean.SearchLogRecord(companyId.ToString(), "", 1, ""), "Messages"));

            // Only Sent logs, newest SentDate first: 03 March before 01 March.
            Assert.Equal(new[] { "0722000003", "0722000001" }, Db.Column(bean.SearchLogDetail(companyId.ToString(), "Promo", "Sent"), "MobileNo"));
        }

        [Fact]
        public void EmailSchedulesAreKeptSearchedAndNameChecked()
        {
            var bean = BeanHelper.EmailSchedulerBean;
            long companyId = Db.NewCompany();
            long id = NewEmailSchedule(companyId, "Newsletter");
            bean.EmailSchedulerObject = new EmailScheduler { EmailSchedulerId = id, CompanyId = companyId, ProfileName = "Newsletter", EmailSubject = "March news", RecurrenceRule = "FREQ=MONTHLY" };
            // UpdateRecord here returns nothing, so the change is checked by reading the row
            // again.
            bean.UpdateRecord();
            Assert.Equal("FREQ=MONTHLY", bean.GetRecord(id)["RecurrenceRule"]);

            // "march" finds the schedule through its subject, regardless of case.
            Assert.Single(bean.SearchRecord(companyId.ToString(), "march").Rows);
            Assert.Single(bean.CheckNameForInsert(companyId, "newsletter").Rows);
            Assert.Empty(bean.CheckNameForUpdate(companyId, "Newsletter", id.ToString()).Rows);
            // The drop-down returns the schedule id in the EmailSchedulerId column.
            Assert.Equal(new[] { id.ToString() }, Db.Column(bean.GetDropDown(companyId), "EmailSchedulerId"));
            bean.DeleteRecord(id);
            Assert.Null(bean.GetRecord(id));
        }

        [Fact]
        public void EmailLogIsSearchedAndDetailedByStatus()
        {
            long companyId = Db.NewCompany();
            long id = NewEmailSchedule(companyId, "Offers");
            NewEmailSchedule(companyId, "Offers old");
            Db.Sql("INSERT INTO EmailSchedulerLog (EmailSchedulerId, EmailId, EmailStatus) VALUES (" + id + ", 'a@example.com', 'Sent'), (" + id + ", 'b@example.com', 'Bounced')");

            var bean = BeanHelper.EmailSchedulerBean;
            // With 1 and "Sent", "Offers old" has no logs and is left out, and "Offers" counts its
            // single Sent log.
            DataTable sent = bean.SearchLogRecord(companyId.ToString(), "offers", 1, "Sent");
            Assert.Equal(new[] { "Offers" }, Db.Column(sent, "ProfileName"));
            Assert.Equal(new[] { "1" }, Db.Column(sent, "Emails"));
            // The detail lists only the addresses whose status matches "Bounced".
            Assert.Equal(new[] { "b@example.com" }, Db.Column(bean.SearchLogDetail(companyId.ToString(), "Offers", "Bounced"), "EmailId"));
        }
    }
}
