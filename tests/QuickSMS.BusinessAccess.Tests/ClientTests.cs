/*
 * Checks the client and client group beans of BeanHelper against the database: insert, update,
 * read back, search, duplicate checks, recipient lookups, paged lists and call reports. Each test
 * keeps its rows under company ids from Db.NewCompany. Results are read as row counts or through
 * Db.Column.
 */
using System;
using System.Data;
using System.Linq;
using QuickSMS.Entities;
using Xunit;

namespace QuickSMS.BusinessAccess.Tests
{
    public class ClientTests
    {
        /// <summary>
        /// Sets ClientObject on the shared ClientBean and inserts it; InsertRecord's answer is
        /// taken as the new ClientId. Every client gets the same birth date, which a test reads
        /// back.
        /// </summary>
        private static long NewClient(long companyId, string firstName, string lastName, string mobile, string email)
        {
            BeanHelper.ClientBean.ClientObject = new Client { CompanyId = companyId, FirstName = firstName, LastName = lastName, MobileNo = mobile, EmailId = email, BirthDate = new DateTime(1990, 5, 1) };
            return BeanHelper.ClientBean.InsertRecord();
        }

        [Fact]
        public void ClientGroupsAreKeptSearchedAndNameCheckedPerCompany()
        {
            var bean = BeanHelper.ClientGroupBean;
            long companyId = Db.NewCompany(), otherCompanyId = Db.NewCompany();
            bean.ClientGroupObject = new ClientGroup { CompanyId = companyId, ClientGroupName = "VIP", IsActive = true };
            long id = bean.InsertRecord();
            // The apostrophe in the new name checks that the update carries quotes through intact.
            bean.ClientGroupObject = new ClientGroup { ClientGroupId = id, CompanyId = companyId, ClientGroupName = "VIP's", IsActive = true };
            bean.UpdateRecord();
            Assert.Equal("VIP's", bean.GetRecord(id)["ClientGroupName"]);

            // Search is expected to ignore case and match a fragment: "vip" finds the single
            // group.
            Assert.Single(bean.SearchRecord(companyId.ToString(), "vip").Rows);
            // Name checks ignore case and stay inside one company, so the other company finds
            // nothing. The update check leaves out the record whose id it is given.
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

            // The update changes the mobile and sets Town; BirthDate is not set in this object.
            bean.ClientObject = new Client { ClientId = id, CompanyId = companyId, FirstName = "Ann", LastName = "O'Hara", MobileNo = "0733111111", EmailId = "ann@example.com", Town = "Kisumu" };
            bean.UpdateRecord();
            Assert.Equal("Kisumu", bean.GetRecord(id)["Town"]);

            // ClientName is first and last name joined by a space; a lower-case search on the
            // surname with its apostrophe finds it.
            Assert.Equal(new[] { "Ann O'Hara" }, Db.Column(bean.SearchRecord(companyId.ToString(), "o'hara"), "ClientName"));
            // With the second client's id as the id to skip, the name in another case still
            // matches the first client. With the first client's own id, the check finds nothing.
            // An id of "0" skips no client, so the second client's mobile is found.
            Assert.Single(bean.CheckClientName(companyId, "ann o'hara", otherId.ToString()).Rows);
            Assert.Empty(bean.CheckClientName(companyId, "Ann O'Hara", id.ToString()).Rows);
            Assert.Single(bean.CheckClientMobile(companyId, "0722222222", "0").Rows);
            Assert.Single(bean.CheckClientEmail(companyId, "BEN@example.com", id.ToString()).Rows);
            // Drop-down ids come back in insert order and are compared as text.
            Assert.Equal(new[] { id.ToString(), otherId.ToString() }, Db.Column(bean.GetDropDown(companyId), "ClientId"));

            bean.DeleteRecord(id);
            Assert.Null(bean.GetRecord(id));
        }

        [Fact]
        public void RecipientsAreFoundByClientAndByGroup()
        {
            // Three clients: the first has a mobile and an email and joins the group, the second
            // has only a mobile, and the third only an email. Mobile search returns only clients
            // with a mobile, and email search only those with an email. So the shared surname
            // yields the second client for mobiles and the third for emails.
            long companyId = Db.NewCompany();
            long ann = NewClient(companyId, "Ann", "Lee", "0722000001", "ann@example.com");
            NewClient(companyId, "Ben", "Kim", "0722000002", null);
            NewClient(companyId, "Cy", "Kim", null, "cy@example.com");
            // RETURNING hands back the new group's id, and the next statement puts the first
            // client in that group.
            long groupId = (long)Db.Sql("INSERT INTO ClientGroup (CompanyId, ClientGroupName, IsActive) VALUES (" + companyId + ", 'Gold', true) RETURNING ClientGroupId");
            Db.Sql("UPDATE Client SET ClientGroupId = " + groupId + " WHERE ClientId = " + ann);

            var bean = BeanHelper.ClientBean;
            Assert.Equal(new[] { "0722000001", "0722000002" }, Db.Column(bean.ClientMobileSearch(companyId.ToString(), "", ""), "MobileNo"));
            Assert.Equal(new[] { "0722000002" }, Db.Column(bean.ClientMobileSearch(companyId.ToString(), "kim", ""), "MobileNo"));
            // The group filter matches the group name regardless of case.
            Assert.Equal(new[] { "0722000001" }, Db.Column(bean.ClientMobileSearch(companyId.ToString(), "", "gold"), "MobileNo"));
            Assert.Equal(new[] { "cy@example.com" }, Db.Column(bean.ClientEmailIdSearch(companyId.ToString(), "Kim", ""), "EmailId"));
            Assert.Equal(new[] { "ann@example.com" }, Db.Column(bean.ClientEmailIdSearch(companyId.ToString(), "", "Gold"), "EmailId"));
        }

        [Fact]
        public void ClientPagesCallListAndCallReport()
        {
            var bean = BeanHelper.ClientBean;
            long companyId = Db.NewCompany();
            long[] ids = new[] { "Ann", "Ben", "Cy", "Dan" }.Select(n => NewClient(companyId, n, "Mwangi", "07" + n, null)).ToArray();

            // The expected results treat the last two arguments as first and last row, counted
            // from 1. Rows 2 to 3 of the four give the second and third client; rows 4 to 10 give
            // only the fourth.
            Assert.Equal(new[] { "Ben Mwangi", "Cy Mwangi" }, Db.Column(bean.SearchRecord(companyId.ToString(), "mwangi", 2, 3), "ClientName"));
            Assert.Equal(new[] { "Dan Mwangi" }, Db.Column(bean.SearchRecord_ClientData(companyId.ToString(), "", 4, 10), "ClientName"));

            // User 7 calls the first client twice, the later call unanswered, and the second
            // client once. User 8 calls the first client after all of these.
            Db.Sql(string.Format("INSERT INTO CallLog (CompanyId, UserId, ClientId, CallDate, CallStatus) VALUES ({0}, 7, {1}, '2026-01-01', 'Success'), " +
                "({0}, 7, {1}, '2026-01-02', 'NoAnswer'), ({0}, 7, {2}, '2026-01-03', 'Success'), ({0}, 8, {1}, '2026-01-04', 'Success')", companyId, ids[0], ids[1]));

            // For user 7, rows 1 to 3 list clients with the status of that user's latest call. The
            // first client shows NoAnswer even though user 8 called later, the second shows
            // Success, and the third, never called, shows empty text.
            DataTable calls = bean.SearchRecord((int)companyId, 7, 1, 3);
            Assert.Equal(new[] { "Ann Mwangi", "Ben Mwangi", "Cy Mwangi" }, Db.Column(calls, "ClientName"));
            Assert.Equal(new[] { "NoAnswer", "Success", "" }, Db.Column(calls, "LastCallStatus"));

            // The second argument is an SQL condition on ClientName, here matching all four
            // clients.
            Assert.Equal(new[] { "Ann Mwangi", "Ben Mwangi", "Ann Mwangi" }, Db.Column(bean.SearchRecord_CallLog((int)companyId, "ClientName LIKE '%Mwangi'", 0, 0), "ClientName"));
            Assert.Equal(new[] { "Ann Mwangi", "Ben Mwangi" }, Db.Column(bean.SearchRecord_CallLog((int)companyId, "", 1, 1), "ClientName"));
        }
    }
}
