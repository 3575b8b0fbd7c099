/*
 * Checks the SMS credit and courier sheet beans: insert, update, read back, search and paged
 * listing. It also checks the courier call list and call report built from CallLog rows written as
 * SQL text.
 */
using System;
using System.Data;
using System.Linq;
using QuickSMS.Entities;
using Xunit;

namespace QuickSMS.BusinessAccess.Tests
{
    public class CourierSheetAndCreditTests
    {
        /// <summary>
        /// DocketNo and DocketDate both come from day, so a later day gives a later docket.
        /// </summary>
        private static long NewSheet(long companyId, string name, int day)
        {
            BeanHelper.CourierSheetBean.CourierSheetObject = new CourierSheet { CompanyId = companyId, Name = name, DocketNo = "D" + day, DocketDate = new DateTime(2026, 1, day), Status = "Sent" };
            return BeanHelper.CourierSheetBean.InsertRecord();
        }

        [Fact]
        public void SMSCreditIsKeptAndSearched()
        {
            var bean = BeanHelper.SMSCreditBean;
            long companyId = Db.NewCompany();
            bean.SMSCreditObject = new SMSCredit { CompanyId = companyId, CreditNoteNo = "CN-1", TransactionDate = new DateTime(2026, 2, 1), Quantity = 1000, RatePerSMS = 0.85m, TaxPercent = 16m };
            long id = bean.InsertRecord();
            // The decimal rate and the integer quantity are compared exactly after the round trip.
            Assert.Equal(0.85m, bean.GetRecord(id)["RatePerSMS"]);

            bean.SMSCreditObject = new SMSCredit { SMSCreditId = id, CompanyId = companyId, CreditNoteNo = "CN-1", TransactionDate = new DateTime(2026, 2, 1), Quantity = 1500, RatePerSMS = 0.8m, TaxPercent = 16m };
            bean.UpdateRecord();
            Assert.Equal(1500, bean.GetRecord(id)["Quantity"]);

            // A lower-case fragment of the credit note number finds the record.
            Assert.Single(bean.SearchRecord(companyId.ToString(), "cn-").Rows);
            bean.DeleteRecord(id);
            Assert.Null(bean.GetRecord(id));
        }

        [Fact]
        public void CourierSheetsAreKeptWithRelativesAndPaged()
        {
            var bean = BeanHelper.CourierSheetBean;
            long companyId = Db.NewCompany();
            long id = NewSheet(companyId, "Ann", 1);
            NewSheet(companyId, "Ben", 2);
            NewSheet(companyId, "Cy", 3);

            bean.CourierSheetObject = new CourierSheet { CourierSheetId = id, CompanyId = companyId, Name = "Ann", DocketNo = "D1", DocketDate = new DateTime(2026, 1, 1), Status = "Delivered", ReceivedBy = "Ann's sister" };
            bean.UpdateRecord();
            // This object carries only the id and the first relative. CourierSheetRecord stores
            // them, and the read-back shows the status from the earlier update is kept.
            bean.CourierSheetObject = new CourierSheet { CourierSheetId = id, Relative1 = "Eve", RelativeNumber1 = "0799000001" };
            bean.CourierSheetRecord();
            DataRow row = bean.GetRecord(id);
            Assert.Equal("Delivered", row["Status"]);
            Assert.Equal("0799000001", row["RelativeNumber1"]);

            // Search matches the status text regardless of case.
            Assert.Equal(new[] { "D1" }, Db.Column(bean.SearchRecord(companyId.ToString(), "delivered"), "DocketNo"));
            // With null search text the expected order is D3, D2, D1, so rows 2 to 3 give D2 then
            // D1.
            Assert.Equal(new[] { "D2", "D1" }, Db.Column(bean.SearchRecord(companyId.ToString(), null, 2, 3), "DocketNo"));
            bean.DeleteRecord(id);
            Assert.Null(bean.GetRecord(id));
        }

        [Fact]
        public void CourierCallListAndCallReport()
        {
            var bean = BeanHelper.CourierSheetBean;
            long companyId = Db.NewCompany();
            long ann = NewSheet(companyId, "Ann", 1), ben = NewSheet(companyId, "Ben", 2);
            // User 5 calls the second sheet twice, both Success, and the first sheet once, Busy.
            Db.Sql(string.Format("INSERT INTO CallLog (CompanyId, UserId, CourierSheetId, CallDate, CallStatus) VALUES " +
                "({0}, 5, {1}, '2026-01-05', 'Success'), ({0}, 5, {1}, '2026-01-06', 'Success'), ({0}, 5, {2}, '2026-01-07', 'Busy')", companyId, ben, ann));

            // Rows 1 to 10 give both sheets in sheet order, each with its last status; rows 2 to 2
            // give only the second sheet.
            DataTable calls = bean.SearchRecord((int)companyId, 5, 1, 10);
            Assert.Equal(new[] { "Ann", "Ben" }, Db.Column(calls, "Name"));
            Assert.Equal(new[] { "Busy", "Success" }, Db.Column(calls, "LastCallStatus"));
            Assert.Equal(new[] { "Ben" }, Db.Column(bean.SearchRecord((int)companyId, 5, 2, 2), "Name"));

            // Only the first of the three calls falls before the cutoff in the condition, so a
            // single row with that call's date comes back.
            DataTable report = bean.SearchRecord_CallLog((int)companyId, "CallDate < '2026-01-06'", 1, 0);
            Assert.Equal(new DateTime(2026, 1, 5), report.Rows.Cast<DataRow>().Single()["CallDate"]);
        }
    }
}
