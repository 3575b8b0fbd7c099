using System;
using System.Data;
using System.Linq;
using QuickSMS.Entities;
using Xunit;

namespace QuickSMS.BusinessAccess.Tests
{
    public class ClientTests
    {
        private static long NewClient(long companyId, string firstName, string lastName, string mobile, string email)
        {
            BeanHelper.ClientBean.ClientObject = new Client { CompanyId = companyId, FirstName = firstName, LastName = lastName, MobileNo = mobile, EmailId = email, BirthDate = new DateTime(1990, 5, 1) };
            return BeanHelper.ClientBean.InsertRecord();
        }

        private static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])).ToArray();
        }

        [Fact]
        public void ClientGroupsAreKeptSearchedAndNameCheckedPerCompany()
        {
            var bean = BeanHelper.ClientGroupBean;
            long companyId = Db.NewCompany(), otherCompanyId = Db.NewCompany();
            bean.ClientGroupObject = new ClientGroup { CompanyId = companyId, ClientGroupName = "VIP", IsActive = true };
            long id = bean.InsertRecord();
            bean.ClientGroupObject = new ClientGroup { ClientGroupId = id, CompanyId = companyId, ClientGroupName = "VIP's", IsActive = true };
            Assert.Equal(id, bean.UpdateRecord());
            Assert.Equal("VIP's", bean.GetRecord(id)["ClientGroupName"]);

            Assert.Single(bean.SearchRecord(companyId.ToString(), "vip").Rows);
            Assert.Empty(bean.SearchRecord(otherCompanyId.ToString(), "vip").Rows);
            Assert.Single(bean.CheckNameForInsert(companyId, "vip's").Rows);
            Assert.Empty(bean.CheckNameForInsert(otherCompanyId, "VIP's").Rows);
            Assert.Empty(bean.CheckNameForUpdate(companyId, "VIP's", id.ToString()).Rows);

            bean.DeleteRecord(id);
            Assert.Null(bean.GetRecord(id));
        }

        [Fact]
        public void ClientsAreKeptCheckedAndListed()
        {
            var bean = BeanHelper.ClientBean;
            long companyId = Db.NewCompany();
            long id = NewClient(companyId, "Ann", "O'Hara", "0722111111", "ann@example.com");
            long otherId = NewClient(companyId, "Ben", "Ochieng", "0722222222", "ben@example.com");
            Assert.Equal(new DateTime(1990, 5, 1), bean.GetRecord(id)["BirthDate"]);

            bean.ClientObject = new Client { ClientId = id, CompanyId = companyId, FirstName = "Ann", LastName = "O'Hara", MobileNo = "0733111111", EmailId = "ann@example.com", Town = "Kisumu" };
            Assert.Equal(id, bean.UpdateRecord());
            Assert.Equal("Kisumu", bean.GetRecord(id)["Town"]);

            Assert.Equal(new[] { "Ann O'Hara" }, Column(bean.SearchRecord(companyId.ToString(), "o'hara"), "ClientName"));
            Assert.Single(bean.CheckClientName(companyId, "ann o'hara", otherId.ToString()).Rows);
            Assert.Empty(bean.CheckClientName(companyId, "Ann O'Hara", id.ToString()).Rows);
            Assert.Single(bean.CheckClientMobile(companyId, "0722222222", "0").Rows);
            Assert.Empty(bean.CheckClientMobile(companyId, "0722111111", "0").Rows);
            Assert.Single(bean.CheckClientEmail(companyId, "BEN@example.com", id.ToString()).Rows);
            Assert.Empty(bean.CheckClientEmail(companyId, "ben@example.com", otherId.ToString()).Rows);
            Assert.Equal(new[] { id.ToString(), otherId.ToString() }, Column(bean.GetDropDown(companyId), "ClientId"));

            Assert.Equal(id, bean.DeleteRecord(id));
            Assert.Null(bean.GetRecord(id));
        }

        [Fact]
        public void RecipientsAreFoundByClientAndByGroup()
        {
            long companyId = Db.NewCompany();
            long ann = NewClient(companyId, "Ann", "Lee", "0722000001", "ann@example.com");
            NewClient(companyId, "Ben", "Kim", "0722000002", null);
            NewClient(companyId, "Cy", "Kim", null, "cy@example.com");
            long groupId = (long)Db.Sql("INSERT INTO ClientGroup (CompanyId, ClientGroupName, IsActive) VALUES (" + companyId + ", 'Gold', true) RETURNING ClientGroupId");
            Db.Sql("UPDATE Client SET ClientGroupId = " + groupId + " WHERE ClientId = " + ann);

            var bean = BeanHelper.ClientBean;
            Assert.Equal(new[] { "0722000001", "0722000002" }, Column(bean.ClientMobileSearch(companyId.ToString(), "", ""), "MobileNo"));
            Assert.Equal(new[] { "0722000002" }, Column(bean.ClientMobileSearch(companyId.ToString(), "kim", ""), "MobileNo"));
            Assert.Equal(new[] { "0722000001" }, Column(bean.ClientMobileSearch(companyId.ToString(), "", "gold"), "MobileNo"));
            Assert.Equal(new[] { "cy@example.com" }, Column(bean.ClientEmailIdSearch(companyId.ToString(), "Kim", ""), "EmailId"));
            Assert.Equal(new[] { "ann@example.com" }, Column(bean.ClientEmailIdSearch(companyId.ToString(), "", "Gold"), "EmailId"));
            Assert.Empty(bean.ClientEmailIdSearch(companyId.ToString(), "Ben", "").Rows);
        }

        [Fact]
        public void ClientPagesCallListAndCallReport()
        {
            var bean = BeanHelper.ClientBean;
            long companyId = Db.NewCompany();
            long[] ids = new[] { "Ann", "Ben", "Cy", "Dan" }.Select(n => NewClient(companyId, n, "Mwangi", "07" + n, null)).ToArray();

            Assert.Equal(new[] { "Ben Mwangi", "Cy Mwangi" }, Column(bean.SearchRecord(companyId.ToString(), "mwangi", 2, 3), "ClientName"));
            Assert.Equal(new[] { "Dan Mwangi" }, Column(bean.SearchRecord_ClientData(companyId.ToString(), "", 4, 10), "ClientName"));

            Db.Sql("INSERT INTO CallLog (CompanyId, UserId, ClientId, CallDate, CallStatus) VALUES " +
                   "(" + companyId + ", 7, " + ids[0] + ", '2026-01-01 10:00', 'Success'), (" + companyId + ", 7, " + ids[0] + ", '2026-01-02 10:00', 'NoAnswer'), " +
                   "(" + companyId + ", 7, " + ids[1] + ", '2026-01-03 10:00', 'Success'), (" + companyId + ", 8, " + ids[0] + ", '2026-01-04 10:00', 'Success')");

            DataTable calls = bean.SearchRecord((int)companyId, 7, 1, 3);
            Assert.Equal(new[] { "Ann Mwangi", "Ben Mwangi", "Cy Mwangi" }, Column(calls, "ClientName"));
            Assert.Equal(new[] { "NoAnswer", "Success", "" }, Column(calls, "LastCallStatus"));

            Assert.Equal(new[] { "Ann Mwangi", "Ben Mwangi", "Ann Mwangi" }, Column(bean.SearchRecord_CallLog((int)companyId, "", 0, 0), "ClientName"));
            Assert.Equal(new[] { "Ann Mwangi", "Ben Mwangi" }, Column(bean.SearchRecord_CallLog((int)companyId, "", 1, 1), "ClientName"));
            Assert.Equal(new[] { "8" }, Column(bean.SearchRecord_CallLog((int)companyId, "UserId = 8", 0, 0), "UserId"));
        }
    }
}
