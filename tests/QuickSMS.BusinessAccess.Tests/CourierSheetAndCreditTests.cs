using System;
using System.Data;
using System.Linq;
using QuickSMS.Entities;
using Xunit;

namespace QuickSMS.BusinessAccess.Tests
{
    public class CourierSheetAndCreditTests
    {
        private static long NewSheet(long companyId, string name, string docketNo, DateTime docketDate)
        {
            BeanHelper.CourierSheetBean.CourierSheetObject = new CourierSheet { CompanyId = companyId, Name = name, DocketNo = docketNo, DocketDate = docketDate, ContactNumber = "0711" + docketNo, Status = "Sent" };
            return BeanHelper.CourierSheetBean.InsertRecord();
        }

        private static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])).ToArray();
        }

        [Fact]
        public void SMSCreditIsKeptAndSearched()
        {
            var bean = BeanHelper.SMSCreditBean;
            long companyId = Db.NewCompany();
            bean.SMSCreditObject = new SMSCredit { CompanyId = companyId, CreditNoteNo = "CN-1", TransactionDate = new DateTime(2026, 2, 1), Quantity = 1000, RatePerSMS = 0.85m, TaxPercent = 16m, Description = "First pack" };
            long id = bean.InsertRecord();
            Assert.Equal(0.85m, bean.GetRecord(id)["RatePerSMS"]);

            bean.SMSCreditObject = new SMSCredit { SMSCreditId = id, CompanyId = companyId, CreditNoteNo = "CN-1", TransactionDate = new DateTime(2026, 2, 1), Quantity = 1500, RatePerSMS = 0.8m, TaxPercent = 16m };
            Assert.Equal(id, bean.UpdateRecord());
            Assert.Equal(1500, bean.GetRecord(id)["Quantity"]);

            Assert.Single(bean.SearchRecord(companyId.ToString(), "cn-").Rows);
            Assert.Empty(bean.SearchRecord(companyId.ToString(), "CN-2").Rows);
            bean.DeleteRecord(id);
            Assert.Null(bean.GetRecord(id));
        }

        [Fact]
        public void CourierSheetsAreKeptWithRelativesAndPaged()
        {
            var bean = BeanHelper.CourierSheetBean;
            long companyId = Db.NewCompany();
            long id = NewSheet(companyId, "Ann", "D1", new DateTime(2026, 1, 1));
            NewSheet(companyId, "Ben", "D2", new DateTime(2026, 1, 2));
            NewSheet(companyId, "Cy", "D3", new DateTime(2026, 1, 3));

            bean.CourierSheetObject = new CourierSheet { CourierSheetId = id, CompanyId = companyId, Name = "Ann", DocketNo = "D1", DocketDate = new DateTime(2026, 1, 1), Status = "Delivered", ReceivedBy = "Ann's sister" };
            Assert.Equal(id, bean.UpdateRecord());
            bean.CourierSheetObject = new CourierSheet { CourierSheetId = id, Relative1 = "Eve", RelativeNumber1 = "0799000001" };
            Assert.Equal(id, bean.CourierSheetRecord());
            DataRow row = bean.GetRecord(id);
            Assert.Equal("Delivered", row["Status"]);
            Assert.Equal("0799000001", row["RelativeNumber1"]);

            Assert.Equal(new[] { "D1" }, Column(bean.SearchRecord(companyId.ToString(), "delivered"), "DocketNo"));
            Assert.Equal(new[] { "D2", "D1" }, Column(bean.SearchRecord(companyId.ToString(), "", 2, 3), "DocketNo"));
            bean.DeleteRecord(id);
            Assert.Null(bean.GetRecord(id));
        }

        [Fact]
        public void CourierCallListAndCallReport()
        {
            var bean = BeanHelper.CourierSheetBean;
            long companyId = Db.NewCompany();
            long ann = NewSheet(companyId, "Ann", "D1", new DateTime(2026, 1, 1));
            long ben = NewSheet(companyId, "Ben", "D2", new DateTime(2026, 1, 2));
            Db.Sql("INSERT INTO CallLog (CompanyId, UserId, CourierSheetId, CallDate, CallStatus) VALUES " +
                   "(" + companyId + ", 5, " + ben + ", '2026-01-05 09:00', 'Success'), (" + companyId + ", 5, " + ben + ", '2026-01-06 09:00', 'Success'), " +
                   "(" + companyId + ", 5, " + ann + ", '2026-01-07 09:00', 'Busy')");

            DataTable calls = bean.SearchRecord((int)companyId, 5, 1, 10);
            Assert.Equal(new[] { "Ann", "Ben" }, Column(calls, "Name"));
            Assert.Equal(new[] { "Busy", "Success" }, Column(calls, "LastCallStatus"));
            Assert.Equal(new[] { "Ben" }, Column(bean.SearchRecord((int)companyId, 5, 2, 2), "Name"));

            DataTable report = bean.SearchRecord_CallLog((int)companyId, GlobalFunctions.AddQuota("CallDate < '2026-01-06'"), 1, 0);
            Assert.Equal(new[] { "2026-01-05 09:00" }, report.Rows.Cast<DataRow>().Select(r => ((DateTime)r["CallDate"]).ToString("yyyy-MM-dd HH:mm")));
        }
    }
}
