using System;
using System.Data;
using QuickSMS.Entities;
using QuickSMS.DBAccess;
using QuickSMS.Interfaces;
using System.Collections;


namespace QuickSMS.BusinessAccess.Bean
{
    /// <summary>
    /// ICommonOperations and IUserMaster are met by the public methods below.
    /// </summary>
    public class UserMasterBean : ICommonOperations, IUserMaster
    {
        #region Class Contructor

        public UserMasterBean()
        {

        }

        #endregion

        #region Class Property

        public UserMaster UserMasterObject { get; set; }

        #endregion

        #region Bean Methods

        public int InsertRecord()
        {
            Hashtable htParams = new Hashtable();
            // For an insert, the id is sent as the string "0" because no id exists yet;
            // UpdateRecord sends the real UserId instead.
            htParams.Add("@UserId", "0");
            htParams.Add("@UserName", UserMasterObject.UserName);
            htParams.Add("@UserPassword", UserMasterObject.UserPassword);
            htParams.Add("@UserRoleId", UserMasterObject.UserRoleId);
            htParams.Add("@CompanyId", UserMasterObject.CompanyId);
            htParams.Add("@EmailId", UserMasterObject.EmailId);
            htParams.Add("@ContactNo", UserMasterObject.ContactNo);
            htParams.Add("@UserType", UserMasterObject.UserType);
            htParams.Add("@IsActive", UserMasterObject.IsActive);
            htParams.Add("@SMSSchedulerApprover", UserMasterObject.SMSSchedulerApprover);
            htParams.Add("@EmailSchedulerApprover", UserMasterObject.EmailSchedulerApprover);

            // "I" selects the insert branch of usp_UserMaster, which gets the same parameter set
            // as an update apart from the id.
            htParams.Add("@Opr", "I");

            int retVal = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_UserMaster", htParams, true);
            return retVal;
        }


        public int UpdateRecord()
        {
            Hashtable htParams = new Hashtable();
            htParams.Add("@UserId", UserMasterObject.UserId);
            htParams.Add("@UserName", UserMasterObject.UserName);
            htParams.Add("@UserPassword", UserMasterObject.UserPassword);
            htParams.Add("@UserRoleId", UserMasterObject.UserRoleId);
            htParams.Add("@CompanyId", UserMasterObject.CompanyId);
            htParams.Add("@EmailId", UserMasterObject.EmailId);
            htParams.Add("@ContactNo", UserMasterObject.ContactNo);
            htParams.Add("@UserType", UserMasterObject.UserType);
            htParams.Add("@IsActive", UserMasterObject.IsActive);
            htParams.Add("@SMSSchedulerApprover", UserMasterObject.SMSSchedulerApprover);
            htParams.Add("@EmailSchedulerApprover", UserMasterObject.EmailSchedulerApprover);

            // "U" selects the update branch, and UserId tells it which row to change.
            htParams.Add("@Opr", "U");
            int retVal = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_UserMaster", htParams, true);
            return retVal;
        }


        public int DeleteRecord(long ID)
        {
            Hashtable htParams = new Hashtable();
            htParams.Add("@UserId", ID);
            // A delete needs only the id and the operation code; no other fields are sent.
            htParams.Add("@Opr", "D");

            int retVal = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_UserMaster", htParams, true);
            return retVal;
        }


        public DataTable SearchRecord(string CompanyId,string searchstr)
        {
            // Both values are quoted, so CompanyId is passed as text. For example, searchstr
            // "O'Neil" becomes 'O''Neil', which keeps the quote inside the literal.
            DataTable dtResult = BeanHelper.DBHelper.FillTable("Exec usp_UserMaster_Search @CompanyId = '" + SqlText(CompanyId) + "', @Search = '" + SqlText(searchstr) + "'");

            return dtResult;
        }


        public DataRow GetRecord(long UserId)
        {
            // UserId is a long, so Convert.ToString gives plain digits, and it is sent without
            // quotes.
            DataRow drResult = BeanHelper.DBHelper.GetDataRow("Exec usp_UserMaster @Opr = 'G', @UserId = " + Convert.ToString(UserId));

            return drResult;
        }

        /// <summary>
        /// Runs the CheckNameInsert branch, which receives only the user name.
        /// </summary>
        public DataTable CheckNameForInsert(string Name)
        {
            DataTable dtResult = BeanHelper.DBHelper.FillTable("Exec usp_UserMaster_Select @Opr = 'CheckNameInsert', @UserName = '" + SqlText(Name) + "'");

            return dtResult;
        }


        /// <summary>
        /// Runs the CheckNameUpdate branch. ID is also passed so that branch can tell the user
        /// being edited apart from other users.
        /// </summary>
        public DataTable CheckNameForUpdate(string Name, string ID)
        {
            DataTable dtResult = BeanHelper.DBHelper.FillTable("Exec usp_UserMaster_Select @Opr = 'CheckNameUpdate', @UserName = '" + SqlText(Name) + "', @UserId = '" + SqlText(ID) + "'");

            return dtResult;
        }
       
        public DataTable IsLoginAdminExist(string UserName, string UserPassword)
        {
            DataTable dtResult = BeanHelper.DBHelper.FillTable("Exec usp_UserMaster_Select @Opr = 'CheckAdmin', @UserName = '" + SqlText(UserName) + "', @UserPassword = '" + SqlText(UserPassword) + "'");

            return dtResult;
        }

        public DataTable IsLoginUserExist(string UserName, string UserPassword)
        {
            DataTable dtResult = BeanHelper.DBHelper.FillTable("Exec usp_UserMaster_Select @Opr = 'CheckUser', @UserName = '" + SqlText(UserName) + "', @UserPassword = '" + SqlText(UserPassword) + "'");

            return dtResult;
        }

        /// <summary>
        /// If ExecuteScalar yields null, Convert.ToInt32 returns 0. A DBNull value would throw
        /// instead.
        /// </summary>
        public int IsUserExist(string UserName, string UserPassword)
        {
            return Convert.ToInt32(BeanHelper.DBHelper.ExecuteScalar("Exec usp_UserMaster_Select @Opr = 'I', @UserName = '" + SqlText(UserName) + "', @UserPassword = '" + SqlText(UserPassword) + "'"));
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted literal: "it's" becomes
        /// "it''s". A null stays null, and joining null into the query string adds nothing, which
        /// leaves an empty literal ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion
    }
}
