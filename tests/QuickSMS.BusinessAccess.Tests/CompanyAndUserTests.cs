/*
 * Checks the company, user role and user beans through insert, update, read back, search and name
 * checks. It then checks the user login lookups and the page-rights check in GlobalFunctions. The
 * form and rights rows for that check are inserted as SQL text through Db.Sql.
 */
using QuickSMS.Entities;
using Xunit;

namespace QuickSMS.BusinessAccess.Tests
{
    public class CompanyAndUserTests
    {
        [Fact]
        public void CompanyRecordsAreKeptSearchedAndChecked()
        {
            var bean = BeanHelper.CompanyBean;
            string name = Db.Unique("O'Neil Traders");
            bean.CompanyObject = new Company { CompanyName = name, ContactPerson = "Ann", Town = "Nairobi", MobileNo = "0722000001" };
            long id = bean.InsertRecord();
            Assert.Equal("Ann", bean.GetRecord(id)["ContactPerson"]);

            bean.CompanyObject = new Company { CompanyId = id, CompanyName = name, ContactPerson = "Ben", Town = "Mombasa" };
            // For a company, both UpdateRecord and DeleteRecord are expected to answer the
            // record's id.
            Assert.Equal(id, bean.UpdateRecord());
            Assert.Equal("Mombasa", bean.GetRecord(id)["Town"]);

            // The name from its fourth character on must find this company alone.
            Assert.Equal(new[] { id.ToString() }, Db.Column(bean.SearchRecord(name.Substring(3)), "CompanyId"));
            // The name check ignores case. "0" skips no record, while the company's own id skips
            // it.
            Assert.Single(bean.CheckCompanyName(name.ToUpper(), "0").Rows);
            Assert.Empty(bean.CheckCompanyName(name, id.ToString()).Rows);

            Assert.Equal(id, bean.DeleteRecord(id));
            Assert.Null(bean.GetRecord(id));
        }

        [Fact]
        public void UserRolesAreKeptSearchedAndNameChecked()
        {
            var bean = BeanHelper.UserRoleBean;
            long companyId = Db.NewCompany();
            string name = Db.Unique("Sales");
            bean.UserRoleObject = new UserRole { CompanyId = companyId, UserRoleName = name, IsActive = true };
            long id = bean.InsertRecord();
            // IsActive reads back as a bool and flips to false after the update.
            Assert.Equal(true, bean.GetRecord(id)["IsActive"]);

            bean.UserRoleObject = new UserRole { UserRoleId = id, CompanyId = companyId, UserRoleName = name, IsActive = false };
            bean.UpdateRecord();
            Assert.Equal(false, bean.GetRecord(id)["IsActive"]);

            Assert.Single(bean.SearchRecord(companyId.ToString(), "sales").Rows);
            // Role name checks take no company, unlike the client group checks.
            Assert.Single(bean.CheckNameForInsert(name).Rows);
            Assert.Empty(bean.CheckNameForUpdate(name, id.ToString()).Rows);

            bean.DeleteRecord(id);
            Assert.Null(bean.GetRecord(id));
        }

        [Fact]
        public void UsersAreKeptSearchedAndNameChecked()
        {
            var bean = BeanHelper.UserMasterBean;
            long companyId = Db.NewCompany();
            string name = Db.Unique("mary");
            bean.UserMasterObject = new UserMaster { UserName = name, UserPassword = "pw", CompanyId = companyId, UserType = "User", IsActive = true, SMSSchedulerApprover = true };
            long id = bean.InsertRecord();
            Assert.Equal(true, bean.GetRecord(id)["SMSSchedulerApprover"]);

            // The update adds an email; SMSSchedulerApprover is not set in this object.
            bean.UserMasterObject = new UserMaster { UserId = id, UserName = name, UserPassword = "pw", CompanyId = companyId, EmailId = "mary@example.com", IsActive = true };
            bean.UpdateRecord();
            Assert.Equal("mary@example.com", bean.GetRecord(id)["EmailId"]);

            // Search matches a fragment of the email.
            Assert.Single(bean.SearchRecord(companyId.ToString(), "example.com").Rows);
            Assert.Single(bean.CheckNameForInsert(name).Rows);
            Assert.Empty(bean.CheckNameForUpdate(name, id.ToString()).Rows);

            bean.DeleteRecord(id);
            // Once the user is deleted, the name check finds nothing.
            Assert.Empty(bean.CheckNameForInsert(name).Rows);
        }

        [Fact]
        public void LoginFindsAdminsAndUsersOnlyWithTheirPassword()
        {
            var bean = BeanHelper.UserMasterBean;
            string admin = Db.Unique("admin"), user = Db.Unique("user");
            // One Admin and one User; the User's password contains an apostrophe.
            bean.UserMasterObject = new UserMaster { UserName = admin, UserPassword = "Adm1n", UserType = "Admin", IsActive = true };
            long adminId = bean.InsertRecord();
            bean.UserMasterObject = new UserMaster { UserName = user, UserPassword = "it's me", UserType = "User", IsActive = true };
            long userId = bean.InsertRecord();

            // Each lookup finds a user only with the matching type and the exact-case password.
            // The admin password in another case fails, and each name fails in the other lookup.
            Assert.Equal(adminId, bean.IsLoginAdminExist(admin, "Adm1n").Rows[0]["UserId"]);
            Assert.Empty(bean.IsLoginAdminExist(admin, "adm1n").Rows);
            Assert.Empty(bean.IsLoginAdminExist(user, "it's me").Rows);
            Assert.Equal(userId, bean.IsLoginUserExist(user, "it's me").Rows[0]["UserId"]);
            Assert.Empty(bean.IsLoginUserExist(admin, "Adm1n").Rows);

            // IsUserExist answers the user's id for a matching password and 0 otherwise.
            Assert.Equal(userId, bean.IsUserExist(user, "it's me"));
            Assert.Equal(0, bean.IsUserExist(user, "wrong"));
        }

        [Fact]
        public void UserRightIsReadFromTheRoleRightsOfThePage()
        {
            // The role has no company. The rights row copies FormId by looking up FormHRef and
            // grants only View and Export.
            long roleId = (long)Db.Sql("INSERT INTO UserRole (UserRoleName, IsActive) VALUES ('Rights', true) RETURNING UserRoleId");
            string page = Db.Unique("Clients") + ".aspx";
            Db.Sql("INSERT INTO DefaultForms (FormName, FormHRef, IsPage) VALUES ('Clients', '" + page + "', 1)");
            Db.Sql("INSERT INTO UserRoleRights (UserRoleId, FormId, IsView, IsExport) SELECT " + roleId + ", FormId, true, true FROM DefaultForms WHERE FormHRef = '" + page + "'");

            // View is granted and Delete is not; a page with no rights row gives false.
            Assert.True(GlobalFunctions.GetUserRight(page, roleId, "View"));
            Assert.False(GlobalFunctions.GetUserRight(page, roleId, "Delete"));
            Assert.False(GlobalFunctions.GetUserRight("other.aspx", roleId, "View"));

            // With the fourth argument 1, which matches the form's IsPage, View stays true and
            // Save false. With 0, even View is false.
            Assert.True(GlobalFunctions.GetUserRight(page, roleId, "View", 1));
            Assert.False(GlobalFunctions.GetUserRight(page, roleId, "Save", 1));
            Assert.False(GlobalFunctions.GetUserRight(page, roleId, "View", 0));
        }
    }
}
