/*
 * Stores and looks up courier dispatch records through the usp_CourierSheet family of stored
 * procedures. The write methods copy fields from CourierSheetObject into a parameter Hashtable and
 * pass it to BeanHelper.DBHelper.ExecuteStoredProcedure, and the @Opr value picks the action
 * inside the one procedure. Reads and searches instead build an Exec statement as text and run it
 * through GetDataRow or FillTable. CourierSheetObject must be assigned before InsertRecord,
 * UpdateRecord or CourierSheetRecord runs. BeanHelper hands out one cached instance of this class,
 * so that property is shared by its callers.
 */
using System;
using System.Collections;
using QuickSMS.Entities;
using QuickSMS.Interfaces;
using System.Data;
using QuickSMS.DBAccess;
namespace QuickSMS.BusinessAccess.Bean
{
    /// <summary>
    /// Combines the generic insert, update and delete operations with the courier sheet and calling
    /// queries; CourierSheetObject is its only state.
    /// </summary>
    public class CourierSheetBean : ICommonOperations, ICourierSheet
    {
        #region Constructor

        public CourierSheetBean()
        {
        }

        #endregion Constructor

        #region public Properties
        /// <summary>
        /// Read by every write method except DeleteRecord. The constructor leaves it null, so a
        /// write before assignment throws NullReferenceException on the first property read.
        /// </summary>
        public CourierSheet CourierSheetObject
        {
            get;
            set;
        }

        #endregion public Properties


        #region ICommonOperations
        public int InsertRecord()
        {
            Hashtable ht = new Hashtable();
            // On insert the id is sent as the string "0", while UpdateRecord sends the real
            // CourierSheetId; both send the same parameter names, and @Opr tells the procedure
            // which action to take.
            ht.Add("@CourierSheetId", "0");
            ht.Add("@CompanyId", CourierSheetObject.CompanyId);
            ht.Add("@Name", CourierSheetObject.Name);
            ht.Add("@DocketNo", CourierSheetObject.DocketNo);
            ht.Add("@DocketDate", CourierSheetObject.DocketDate);
            ht.Add("@Status", CourierSheetObject.Status);
            ht.Add("@ContactNumber", CourierSheetObject.ContactNumber);
            ht.Add("@product", CourierSheetObject.product);
            ht.Add("@Gender", CourierSheetObject.Gender);
            ht.Add("@Response", CourierSheetObject.Response);
            ht.Add("@SendBy", CourierSheetObject.SendBy);
            ht.Add("@ReceivedBy", CourierSheetObject.ReceivedBy);
            ht.Add("@ReceivedNumber", CourierSheetObject.ReceivedNumber);
            ht.Add("@Remarks", CourierSheetObject.Remarks);
            ht.Add("@Opr", "I");
            // Returns the integer that ExecuteStoredProcedure reports, with no further
            // interpretation here.
            int iResult = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_CourierSheet", ht, true);
            return iResult;
        }

        public int UpdateRecord()
        {
            Hashtable ht = new Hashtable();
            ht.Add("@CourierSheetId", CourierSheetObject.CourierSheetId);
            ht.Add("@CompanyId", CourierSheetObject.CompanyId);
            ht.Add("@Name", CourierSheetObject.Name);
            ht.Add("@DocketNo", CourierSheetObject.DocketNo);
            ht.Add("@DocketDate", CourierSheetObject.DocketDate);
            ht.Add("@Status", CourierSheetObject.Status);
            ht.Add("@ContactNumber", CourierSheetObject.ContactNumber);
            ht.Add("@product", CourierSheetObject.product);
            ht.Add("@Gender", CourierSheetObject.Gender);
            ht.Add("@Response", CourierSheetObject.Response);
            ht.Add("@SendBy", CourierSheetObject.SendBy);
            ht.Add("@ReceivedBy", CourierSheetObject.ReceivedBy);
            ht.Add("@ReceivedNumber", CourierSheetObject.ReceivedNumber);
            ht.Add("@Remarks", CourierSheetObject.Remarks);
            ht.Add("@Opr", "U");
            int iResult = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_CourierSheet", ht, true);
            return iResult;
        }

        public int DeleteRecord(long ID)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@CourierSheetId", ID);
            ht.Add("@Opr", "D");
            int iResult = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_CourierSheet", ht, true);
            return iResult;
        }

        #endregion ICommonOperations

        #region Sheet and Calling
        public int CourierSheetRecord()
        {
            Hashtable ht = new Hashtable();
            ht.Add("@CourierSheetId", CourierSheetObject.CourierSheetId);
            ht.Add("@Relative1", CourierSheetObject.Relative1);
            ht.Add("@RelativeNumber1", CourierSheetObject.RelativeNumber1);
            ht.Add("@Relative2", CourierSheetObject.Relative2);
            ht.Add("@RelativeNumber2", CourierSheetObject.RelativeNumber2);
            ht.Add("@Relative3", CourierSheetObject.Relative3);
            ht.Add("@RelativeNumber3", CourierSheetObject.RelativeNumber3);
            ht.Add("@Opr", "USheet");
            int iResult = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_CourierSheet", ht, true);
            return iResult;
        }

        public DataRow GetRecord(long CourierSheetId)
        {
            // The long id is written as digits, so an id of 42 gives the text Exec
            // usp_CourierSheet @Opr = 'G', @CourierSheetId = 42.
            DataRow drow = BeanHelper.DBHelper.GetDataRow("Exec usp_CourierSheet @Opr = 'G', @CourierSheetId = " + Convert.ToString(CourierSheetId));
            return drow;
        }

        public DataTable SearchRecord(string CompanyId, string searchstr)
        {
            // The quotes around @Search are written here around SqlValue.Text's output, while
            // CompanyId's value comes entirely from SqlValue.Quoted.
            DataTable dt = BeanHelper.DBHelper.FillTable("Exec usp_CourierSheet_Search @CompanyId = " + SqlValue.Quoted(CompanyId) + ", @Search = '" + SqlValue.Text(searchstr) + "'");
            return dt;
        }

        public DataTable SearchRecord(string CompanyId, string searchstr, int StartFrom, int EndTo)
        {
            // Same search with a row window. StartFrom and EndTo are ints appended as plain digits
            // to @StartIndex and @EndIndex, for example 11 and 20 for the second page of ten.
            DataTable dt = BeanHelper.DBHelper.FillTable("Exec usp_CourierSheet_Search_Paging @CompanyId = " + SqlValue.Quoted(CompanyId) + ", @Search = '" + SqlValue.Text(searchstr) + "', @StartIndex = " + StartFrom + ", @EndIndex = " + EndTo);
            return dt;
        }

        public DataTable SearchRecord(int CompanyId, int UserId, int StartFrom, int EndTo)
        {
            // The overload is chosen by argument types: four ints select the calling-list
            // procedure for a company and user instead of the text search.
            DataTable dt = BeanHelper.DBHelper.FillTable("Exec usp_CourierSheet_Call @CompanyId = " + CompanyId + ", @UserId = " + UserId + ", @StartIndex = " + StartFrom + ", @EndIndex = " + EndTo);
            return dt;
        }

        public DataTable SearchRecord_CallLog(int CompanyId, string sWhere, int ReportFormat, int IsUnique)
        {
            // sWhere is passed inside quotes as one string argument to the procedure, and
            // ReportFormat is appended as digits.
            DataTable dt = BeanHelper.DBHelper.FillTable("Exec usp_CourierSheet_Call_Success @CompanyId = " + CompanyId + ", @sWhere = '" + SqlValue.Text(sWhere) + "', @ReportFormat = " + ReportFormat);
            return dt;
        }

        #endregion Sheet and Calling 
    }

}
