/*
 * Maps client records onto stored-procedure calls through the shared BeanHelper.DBHelper. Writes
 * copy every field of ClientObject into a Hashtable keyed by @-prefixed parameter names and send
 * it to usp_Client, with @Opr choosing insert, update or delete. Reads instead build an Exec
 * statement as text: string arguments go through SqlValue, which doubles single quotes, while
 * numeric arguments are appended in their default string form. ClientObject is the only state the
 * class holds, so it must be assigned before InsertRecord or UpdateRecord is called.
 */
using System;
using System.Collections;
using System.Data;
using DBManager = QuickSMS.BusinessAccess;

namespace QuickSMS.BusinessAccess.Bean
{
    public class ClientBean : Interfaces.ICommonOperations, Interfaces.IClient
    {

        #region Constructor

        public ClientBean()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Read only by InsertRecord and UpdateRecord. It starts null, so calling either before it
        /// is set throws NullReferenceException on the first field access.
        /// </summary>
        public Entities.Client ClientObject { get; set; }

        #endregion

        #region Insert Update Delete

        public int InsertRecord()
        {
            Hashtable htabParams = new Hashtable();

            // Insert sends a fixed "0" as the id instead of ClientObject.ClientId, so any id
            // already on the entity is not passed.
            htabParams.Add("@ClientId", "0");
            htabParams.Add("@CompanyId", ClientObject.CompanyId);
            htabParams.Add("@MobileNo", ClientObject.MobileNo);
            htabParams.Add("@AlternateNo", ClientObject.AlternateNo);
            htabParams.Add("@Organization", ClientObject.Organization);
            htabParams.Add("@FirstName", ClientObject.FirstName);
            htabParams.Add("@MiddleName", ClientObject.MiddleName);
            htabParams.Add("@LastName", ClientObject.LastName);
            htabParams.Add("@EmailId", ClientObject.EmailId);
            htabParams.Add("@BirthDate", ClientObject.BirthDate);
            htabParams.Add("@Gender", ClientObject.Gender);
            htabParams.Add("@Address", ClientObject.Address);
            htabParams.Add("@Town", ClientObject.Town);
            htabParams.Add("@POBox", ClientObject.POBox);
            htabParams.Add("@POBoxCode", ClientObject.POBoxCode);
            htabParams.Add("@IdentificationType", ClientObject.IdentificationType);
            htabParams.Add("@IdentificationTypeOther", ClientObject.IdentificationTypeOther);
            htabParams.Add("@IdentificationCardNo", ClientObject.IdentificationCardNo);
            htabParams.Add("@Occupation", ClientObject.Occupation);
            htabParams.Add("@OccupationType", ClientObject.OccupationType);
            htabParams.Add("@NextOfKin", ClientObject.NextOfKin);
            htabParams.Add("@Relation", ClientObject.Relation);
            htabParams.Add("@ContactNo", ClientObject.ContactNo);
            htabParams.Add("@Venue", ClientObject.Venue);
            htabParams.Add("@PicName", ClientObject.PicName);
            htabParams.Add("@ReferenceBy", ClientObject.ReferenceBy);
            htabParams.Add("@Description", ClientObject.Description);

            // The operation code picks the branch inside usp_Client: 'I' here, 'U' in
            // UpdateRecord, 'D' in DeleteRecord and 'G' in GetRecord.
            htabParams.Add("@Opr", "I");

            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_Client", htabParams, true);
            return Result;
        }

        public int UpdateRecord()
        {
            Hashtable htabParams = new Hashtable();
            htabParams.Add("@ClientId", ClientObject.ClientId);
            htabParams.Add("@CompanyId", ClientObject.CompanyId);
            htabParams.Add("@MobileNo", ClientObject.MobileNo);
            htabParams.Add("@AlternateNo", ClientObject.AlternateNo);
            htabParams.Add("@Organization", ClientObject.Organization);
            htabParams.Add("@FirstName", ClientObject.FirstName);
            htabParams.Add("@MiddleName", ClientObject.MiddleName);
            htabParams.Add("@LastName", ClientObject.LastName);
            htabParams.Add("@EmailId", ClientObject.EmailId);
            htabParams.Add("@BirthDate", ClientObject.BirthDate);
            htabParams.Add("@Gender", ClientObject.Gender);
            htabParams.Add("@Address", ClientObject.Address);
            htabParams.Add("@Town", ClientObject.Town);
            htabParams.Add("@POBox", ClientObject.POBox);
            htabParams.Add("@POBoxCode", ClientObject.POBoxCode);
            htabParams.Add("@IdentificationType", ClientObject.IdentificationType);
            htabParams.Add("@IdentificationTypeOther", ClientObject.IdentificationTypeOther);
            htabParams.Add("@IdentificationCardNo", ClientObject.IdentificationCardNo);
            htabParams.Add("@Occupation", ClientObject.Occupation);
            htabParams.Add("@OccupationType", ClientObject.OccupationType);
            htabParams.Add("@NextOfKin", ClientObject.NextOfKin);
            htabParams.Add("@Relation", ClientObject.Relation);
            htabParams.Add("@ContactNo", ClientObject.ContactNo);
            htabParams.Add("@Venue", ClientObject.Venue);
            htabParams.Add("@PicName", ClientObject.PicName);
            htabParams.Add("@ReferenceBy", ClientObject.ReferenceBy);
            htabParams.Add("@Description", ClientObject.Description);

            htabParams.Add("@Opr", "U");

            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_Client", htabParams, true);
            return Result;

        }


        public int DeleteRecord(long ID)
        {
            Hashtable htabParams = new Hashtable();

            htabParams.Add("@ClientId", ID);
            htabParams.Add("@Opr", "D");


            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_Client", htabParams, true);
            return Result;

        }

        public DataRow GetRecord(long ClientId)
        {
            return BeanHelper.DBHelper.GetDataRow("Exec usp_Client @Opr = 'G', @ClientId = " + Convert.ToString(ClientId));
        }

        public DataTable SearchRecord(string CompanyId, string searchstr)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_Client_Search @CompanyId = " + SqlValue.Quoted(CompanyId) + ", @Search = '" + SqlValue.Text(searchstr) + "'");
        }

        public DataTable SearchRecord(string CompanyId, string searchstr, int StartFrom, int EndTo)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_Client_Search_Paging @CompanyId = " + SqlValue.Quoted(CompanyId) + ", @Search = '" + SqlValue.Text(searchstr) + "', @StartIndex = " + StartFrom + ", @EndIndex = " + EndTo + "");
        }

        /// <summary>
        /// Despite the shared name, this overload runs usp_Client_Call with a user id and no search
        /// text. All four arguments are integers and are appended unquoted.
        /// </summary>
        public DataTable SearchRecord(int CompanyId,int UserId, int StartFrom, int EndTo)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_Client_Call @CompanyId = " + CompanyId + ", @UserId = " + UserId + ", @StartIndex = " + StartFrom + ", @EndIndex = " + EndTo + "");
        }

        public DataTable SearchRecord_ClientData(string CompanyId, string searchstr, int StartFrom, int EndTo)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_ClientData_Search_Paging @CompanyId = " + SqlValue.Quoted(CompanyId) + ", @Search = '" + SqlValue.Text(searchstr) + "', @StartIndex = " + StartFrom + ", @EndIndex = " + EndTo + "");
        }

        public DataTable CheckClientName(long CompanyId, string Name, string ID)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_Client_Select @Opr = 'CheckName', @ClientName = '" + SqlValue.Text(Name) + "', @ClientId = " + SqlValue.Quoted(ID) + ", @CompanyId = " + CompanyId);
        }

        public DataTable CheckClientMobile(long CompanyId, string Name, string ID)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_Client_Select @Opr = 'CheckMobile', @ClientName = '" + SqlValue.Text(Name) + "', @ClientId = " + SqlValue.Quoted(ID) + ", @CompanyId = " + CompanyId);
        }

        public DataTable CheckClientEmail(long CompanyId, string Name, string ID)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_Client_Select @Opr = 'CheckEmail', @ClientName = '" + SqlValue.Text(Name) + "', @ClientId = " + SqlValue.Quoted(ID) + ", @CompanyId = " + CompanyId);
        }

        public DataTable GetDropDown(long CompanyId)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_Client_Select @Opr = 'GD', @CompanyId = " + CompanyId);
        }

        public DataTable ClientMobileSearch(string CompanyId, string searchstr, string searchstr_Group)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_ClientMobileSearch @CompanyId = " + SqlValue.Quoted(CompanyId) + ", @SearchBy = '" + SqlValue.Text(searchstr) + "', @GroupSearchBy = '" + SqlValue.Text(searchstr_Group) + "'");
        }

        public DataTable ClientEmailIdSearch(string CompanyId, string searchstr, string searchstr_Group)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_ClientEmailIdSearch @CompanyId = " + SqlValue.Quoted(CompanyId) + ", @SearchBy = '" + SqlValue.Text(searchstr) + "', @GroupSearchBy = '" + SqlValue.Text(searchstr_Group) + "'");
        }

        /// <summary>
        /// sWhere is sent as one quoted text value with its quotes doubled, so the procedure
        /// receives it as a single string. ReportFormat and IsUnique are appended as plain
        /// integers.
        /// </summary>
        public DataTable SearchRecord_CallLog(int CompanyId, string sWhere, int ReportFormat, int IsUnique)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_Client_Call_Success @CompanyId = " + CompanyId + ", @sWhere = '" + SqlValue.Text(sWhere) + "', @ReportFormat = " + ReportFormat + ", @IsUnique = " + IsUnique + "");
        }

        #endregion
    }
}
