/*
 * Stores email schedule profiles and reads their send logs. Insert and update pass the subject,
 * message, type, start date, recurrence values, SecondDiff and approval flag from
 * EmailSchedulerObject to usp_EmailScheduler, with @Opr naming the operation. Delete and get send
 * only the id. Name checks, the 'GD' list and the two log queries build Exec text in which strings
 * are escaped by SqlValue and integers are appended directly. EmailSchedulerObject starts null, so
 * it must be set before any write.
 */
using System;
using System.Collections;
using System.Data;
using DBManager = QuickSMS.BusinessAccess;

namespace QuickSMS.BusinessAccess.Bean
{
    public class EmailSchedulerBean : Interfaces.ICommonOperations, Interfaces.IEmailScheduler
    {
        #region Constructor

        public EmailSchedulerBean()
        {
        }
        #endregion

        #region Properties

        public Entities.EmailScheduler EmailSchedulerObject { get; set; }

        #endregion

        #region Insert Update Delete

        public int InsertRecord()
        {
            Hashtable htabParams = new Hashtable();

            htabParams.Add("@EmailSchedulerId", "0");
            htabParams.Add("@CompanyId", EmailSchedulerObject.CompanyId);
            htabParams.Add("@ProfileName", EmailSchedulerObject.ProfileName);
            htabParams.Add("@EmailSubject", EmailSchedulerObject.EmailSubject);
            htabParams.Add("@EmailMessage", EmailSchedulerObject.EmailMessage);
            htabParams.Add("@EmailType", EmailSchedulerObject.EmailType);
            htabParams.Add("@SchedulerStartDate", EmailSchedulerObject.SchedulerStartDate);
            htabParams.Add("@RecurrenceRule", EmailSchedulerObject.RecurrenceRule);
            htabParams.Add("@RecurrenceProperty", EmailSchedulerObject.RecurrenceProperty);
            // SecondDiff and the recurrence values are forwarded as the entity holds them; nothing
            // here derives or checks them.
            htabParams.Add("@SecondDiff", EmailSchedulerObject.SecondDiff);
            htabParams.Add("@IsApproved", EmailSchedulerObject.IsApproved);

            htabParams.Add("@Opr", "I");

            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_EmailScheduler", htabParams, true);
            return Result;
        }

        public int UpdateRecord()
        {
            Hashtable htabParams = new Hashtable();
            // Update identifies the row by the entity's own id. The remaining keys must match
            // InsertRecord's list because both calls feed the same procedure.
            htabParams.Add("@EmailSchedulerId", EmailSchedulerObject.EmailSchedulerId);
            htabParams.Add("@CompanyId", EmailSchedulerObject.CompanyId);
            htabParams.Add("@ProfileName", EmailSchedulerObject.ProfileName);
            htabParams.Add("@EmailSubject", EmailSchedulerObject.EmailSubject);
            htabParams.Add("@EmailMessage", EmailSchedulerObject.EmailMessage);
            htabParams.Add("@EmailType", EmailSchedulerObject.EmailType);
            htabParams.Add("@SchedulerStartDate", EmailSchedulerObject.SchedulerStartDate);
            htabParams.Add("@RecurrenceRule", EmailSchedulerObject.RecurrenceRule);
            htabParams.Add("@RecurrenceProperty", EmailSchedulerObject.RecurrenceProperty);
            htabParams.Add("@SecondDiff", EmailSchedulerObject.SecondDiff);
            htabParams.Add("@IsApproved", EmailSchedulerObject.IsApproved);
         
            htabParams.Add("@Opr", "U");

            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_EmailScheduler", htabParams, true);
            return Result;

        }


        public int DeleteRecord(long ID)
        {
            Hashtable htabParams = new Hashtable();

            htabParams.Add("@EmailSchedulerId", ID);
            htabParams.Add("@Opr", "D");


            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_EmailScheduler", htabParams, true);
            return Result;

        }

        public DataRow GetRecord(long EmailSchedulerId)
        {
            return BeanHelper.DBHelper.GetDataRow("Exec usp_EmailScheduler @Opr = 'G', @EmailSchedulerId = " + Convert.ToString(EmailSchedulerId));
        }

        public DataTable SearchRecord(string CompanyId, string searchstr)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_EmailScheduler_Search @Search = '" + SqlValue.Text(searchstr) + "', @CompanyId = " + SqlValue.Quoted(CompanyId));
        }

        public DataTable CheckNameForInsert(long CompanyId, string Name)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_EmailScheduler_Select @Opr = 'CheckNameInsert', @ProfileName = '" + SqlValue.Text(Name) + "', @CompanyId = " + CompanyId);
        }

        public DataTable CheckNameForUpdate(long CompanyId, string Name, string ID)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_EmailScheduler_Select @Opr = 'CheckNameUpdate', @ProfileName = '" + SqlValue.Text(Name) + "', @CompanyId = " + CompanyId + ", @EmailSchedulerId = " + SqlValue.Quoted(ID));
        }

        public DataTable GetDropDown(long CompanyId)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_EmailScheduler_Select @Opr = 'GD', @CompanyId = " + CompanyId);
        }

        public DataTable SearchLogRecord(string CompanyId, string searchstr,int QueryFlag,string EmailStatus)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_EmailSchedulerLog_Search @CompanyId = " + SqlValue.Quoted(CompanyId) + ", @Search = '" + SqlValue.Text(searchstr) + "', @QueryFlag = " + QueryFlag + ", @EmailStatus = '" + SqlValue.Text(EmailStatus) + "'");
        }

        /// <summary>
        /// Takes the same search, company and status values as SearchLogRecord, without QueryFlag,
        /// and sends them to usp_EmailSchedulerLog_Detail.
        /// </summary>
        public DataTable SearchLogDetail(string CompanyId, string searchstr, string EmailStatus)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_EmailSchedulerLog_Detail @Search = '" + SqlValue.Text(searchstr) + "', @CompanyId = " + SqlValue.Quoted(CompanyId) + ", @EmailStatus = '" + SqlValue.Text(EmailStatus) + "'");
        }

        #endregion
    }
}
