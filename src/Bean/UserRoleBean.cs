/*
 * Handles user roles through a single usp_UserRole procedure, where @Opr picks insert (I), update
 * (U), delete (D) or fetch (G). Insert and update read UserRoleObject, so it must be assigned
 * first. Search and duplicate-name checks go to separate _Search and _Select procedures as Exec
 * text, and SqlText doubles quotes in each string value before it is wrapped in single quotes.
 */
using System;
using System.Data;
using QuickSMS.Entities;
using QuickSMS.DBAccess;
using QuickSMS.Interfaces;
using System.Collections;


namespace QuickSMS.BusinessAccess.Bean
{
    public class UserRoleBean : ICommonOperations, IUserRole
    {
        #region Class Contructor

        public UserRoleBean()
        {

        }

        #endregion

        #region Class Property

        public UserRole UserRoleObject { get; set; }

        #endregion

        #region Bean Methods

        public int InsertRecord()
        {
            Hashtable htParams = new Hashtable();
            // A new role has no id yet, so the string "0" is sent, while UpdateRecord sends
            // UserRoleId.
            htParams.Add("@UserRoleId", "0");
            htParams.Add("@CompanyId", UserRoleObject.CompanyId);
            htParams.Add("@UserRoleName", UserRoleObject.UserRoleName);
            htParams.Add("@IsActive", UserRoleObject.IsActive);
           
            // "I" routes usp_UserRole to its insert branch, which uses the same keys as the
            // update.
            htParams.Add("@Opr", "I");

            int retVal = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_UserRole", htParams, true);
            return retVal;
        }


        public int UpdateRecord()
        {
            Hashtable htParams = new Hashtable();
            htParams.Add("@UserRoleId", UserRoleObject.UserRoleId);
            htParams.Add("@CompanyId", UserRoleObject.CompanyId);
            htParams.Add("@UserRoleName", UserRoleObject.UserRoleName);
            htParams.Add("@IsActive", UserRoleObject.IsActive);
           
            // "U" routes to the update branch, and UserRoleId identifies the row to change.
            htParams.Add("@Opr", "U");

            int retVal = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_UserRole", htParams, true);
            return retVal;
        }


        public int DeleteRecord(long ID)
        {
            Hashtable htParams = new Hashtable();
            htParams.Add("@UserRoleId", ID);
            // A delete sends only the id and "D".
            htParams.Add("@Opr", "D");

            int retVal = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_UserRole", htParams, true);
            return retVal;
        }


        public DataTable SearchRecord(string CompanyId,string searchstr)
        {
            // Both arguments are quoted strings; for a searchstr of "a'b", the text sent is
            // 'a''b'.
            DataTable dtResult = BeanHelper.DBHelper.FillTable("Exec usp_UserRole_Search @CompanyId = '" + SqlText(CompanyId) + "', @Search = '" + SqlText(searchstr) + "'");

            return dtResult;
        }


        public DataRow GetRecord(long UserRoleId)
        {
            // The long id is appended as unquoted digits, so 5 becomes "@UserRoleId = 5".
            DataRow drResult = BeanHelper.DBHelper.GetDataRow("Exec usp_UserRole @Opr = 'G', @UserRoleId = " + Convert.ToString(UserRoleId));

            return drResult;
        }


        public DataTable CheckNameForInsert(string Name)
        {
            // The insert check has no id to exclude, so only the role name is sent.
            DataTable dtResult = BeanHelper.DBHelper.FillTable("Exec usp_UserRole_Select @Opr = 'CheckNameInsert', @UserRoleName = '" + SqlText(Name) + "'");

            return dtResult;
        }


        public DataTable CheckNameForUpdate(string Name, string ID)
        {
            // The id is sent as quoted text, so the update check can leave out the role being
            // edited.
            DataTable dtResult = BeanHelper.DBHelper.FillTable("Exec usp_UserRole_Select @Opr = 'CheckNameUpdate', @UserRoleName = '" + SqlText(Name) + "', @UserRoleId = '" + SqlText(ID) + "'");

            return dtResult;
        }

        private static string SqlText(string value)
        {
            // A null value stays null, and once joined into the query string it becomes an empty
            // literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion

    }
}
