/*
 * Stores SMS schedule profiles and reads their send logs, in the same layout as the email
 * scheduler but with one message field instead of subject and body. Insert and update take a ref
 * error string, clear it, and hand it to the four-argument ExecuteStoredProcedure overload, so
 * whatever the helper writes there reaches the caller. Delete uses the three-argument overload and
 * returns no text. Name checks, the 'GD' list and the log queries build Exec text with SqlValue
 * escaping.
 */
using System;
using System.Collections;
using System.Data;
using DBManager = QuickSMS.BusinessAccess;

namespace QuickSMS.BusinessAccess.Bean
{
    /// <summary>
    /// Implements only ISMSScheduler. Its insert and update take a ref error string, unlike the
    /// parameterless versions in the ICommonOperations beans.
    /// </summary>
    public class SMSSchedulerBean : Interfaces.ISMSScheduler
    {
        #region Constructor

        public SMSSchedulerBean()
        {
        }
        #endregion

        #region Properties

        public Entities.SMSScheduler SMSSchedulerObject { get; set; }

        #endregion

        #region Insert Update Delete

        /// <summary>
        /// Because the parameter is ref, callers must pass a string variable that is already
        /// assigned.
        /// </summary>
        public int InsertRecord(ref string sError)
        {
            Hashtable htabParams = new Hashtable();

            htabParams.Add("@SMSSchedulerId", "0");
            htabParams.Add("@CompanyId", SMSSchedulerObject.CompanyId);
            htabParams.Add("@ProfileName", SMSSchedulerObject.ProfileName);
            htabParams.Add("@SMSMessage", SMSSchedulerObject.SMSMessage);
            htabParams.Add("@SMSType", SMSSchedulerObject.SMSType);
            htabParams.Add("@SchedulerStartDate", SMSSchedulerObject.SchedulerStartDate);
            htabParams.Add("@RecurrenceRule", SMSSchedulerObject.RecurrenceRule);
            htabParams.Add("@RecurrenceProperty", SMSSchedulerObject.RecurrenceProperty);
            htabParams.Add("@SecondDiff", SMSSchedulerObject.SecondDiff);
            htabParams.Add("@IsApproved", SMSSchedulerObject.IsApproved);

            htabParams.Add("@Opr", "I");
            // The string is cleared before the call, so a message left from an earlier call is not
            // returned if the helper writes nothing.
            sError = string.Empty;
            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_SMSScheduler", htabParams, true, ref sError);
            return Result;
        }

        public int UpdateRecord(ref string sError)
        {
            Hashtable htabParams = new Hashtable();
            htabParams.Add("@SMSSchedulerId", SMSSchedulerObject.SMSSchedulerId);
            htabParams.Add("@CompanyId", SMSSchedulerObject.CompanyId);
            htabParams.Add("@ProfileName", SMSSchedulerObject.ProfileName);
            htabParams.Add("@SMSMessage", SMSSchedulerObject.SMSMessage);
            htabParams.Add("@SMSType", SMSSchedulerObject.SMSType);
            htabParams.Add("@SchedulerStartDate", SMSSchedulerObject.SchedulerStartDate);
            htabParams.Add("@RecurrenceRule", SMSSchedulerObject.RecurrenceRule);
            htabParams.Add("@RecurrenceProperty", SMSSchedulerObject.RecurrenceProperty);
            htabParams.Add("@SecondDiff", SMSSchedulerObject.SecondDiff);
            htabParams.Add("@IsApproved", SMSSchedulerObject.IsApproved);
            
            htabParams.Add("@Opr", "U");
            sError = string.Empty;
            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_SMSScheduler", htabParams, true, ref sError);
            return Result;

        }


        public int DeleteRecord(long ID)
        {
            Hashtable htabParams = new Hashtable();

            htabParams.Add("@SMSSchedulerId", ID);
            htabParams.Add("@Opr", "D");


            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_SMSScheduler", htabParams, true);
            return Result;

        }

        public DataRow GetRecord(long SMSSchedulerId)
        {
            return BeanHelper.DBHelper.GetDataRow("Exec usp_SMSScheduler @Opr = 'G', @SMSSchedulerId = " + Convert.ToString(SMSSchedulerId));
        }

        public DataTable SearchRecord(string CompanyId, string searchstr)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_SMSScheduler_Search @Search = '" + SqlValue.Text(searchstr) + "', @CompanyId = " + SqlValue.Quoted(CompanyId));
        }

        public DataTable CheckNameForInsert(long CompanyId, string Name)
        {
            // @CompanyId comes before @ProfileName here, unlike the email bean. With named Exec
            // parameters the order does not matter.
            return BeanHelper.DBHelper.FillTable("Exec usp_SMSScheduler_Select @Opr = 'CheckNameInsert', @CompanyId = " + CompanyId + ",  @ProfileName = '" + SqlValue.Text(Name) + "'");
        }

        public DataTable CheckNameForUpdate(long CompanyId, string Name, string ID)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_SMSScheduler_Select @Opr = 'CheckNameUpdate', @CompanyId = " + CompanyId + ", @ProfileName = '" + SqlValue.Text(Name) + "', @SMSSchedulerId = " + SqlValue.Quoted(ID));
        }

        public DataTable GetDropDown(long CompanyId)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_SMSScheduler_Select @Opr = 'GD', @CompanyId = " + CompanyId);
        }

        /// <summary>
        /// MessageStatus takes the place EmailStatus has in the email bean, and QueryFlag is
        /// appended unquoted.
        /// </summary>
        public DataTable SearchLogRecord(string CompanyId, string searchstr, int QueryFlag, string MessageStatus)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_SMSSchedulerLog_Search @Search = '" + SqlValue.Text(searchstr) + "', @CompanyId = " + SqlValue.Quoted(CompanyId) + ", @QueryFlag = " + QueryFlag + ", @MessageStatus = '" + SqlValue.Text(MessageStatus) + "'");
        }

        public DataTable SearchLogDetail(string CompanyId, string searchstr, string MessageStatus)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_SMSSchedulerLog_Detail @Search = '" + SqlValue.Text(searchstr) + "', @CompanyId = " + SqlValue.Quoted(CompanyId) + ", @MessageStatus = '" + SqlValue.Text(MessageStatus) + "'");
        }
        #endregion
    }
}
