/*
 * Reads and writes company records through usp_Company. Insert and update copy CompanyObject's
 * fields into a Hashtable with @Opr 'I' or 'U', while delete and the 'G' lookup need only an id.
 * The search and the name check build Exec text and escape string arguments with SqlValue. The
 * search takes only the search text, with no company scope.
 */
using System;
using System.Collections;
using System.Data;
using DBManager = QuickSMS.BusinessAccess;
using QuickSMS.Entities;

namespace QuickSMS.BusinessAccess.Bean
{
    public class CompanyBean : Interfaces.ICommonOperations, Interfaces.ICompany
    {
        #region Constructor

        public CompanyBean()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Must be assigned before InsertRecord or UpdateRecord, because it is null until then.
        /// </summary>
        public Entities.Company CompanyObject { get; set; }

        #endregion

        #region Insert Update Delete

        public int InsertRecord()
        {

            Hashtable htabParams = new Hashtable();

            // On insert the id slot holds a fixed "0"; UpdateRecord sends CompanyObject.CompanyId
            // in the same slot.
            htabParams.Add("@CompanyId", "0");
            htabParams.Add("@CompanyName", CompanyObject.CompanyName);
            htabParams.Add("@ContactPerson", CompanyObject.ContactPerson);
            htabParams.Add("@Address", CompanyObject.Address);
            htabParams.Add("@Town", CompanyObject.Town);
            htabParams.Add("@POBox", CompanyObject.POBox);
            htabParams.Add("@POBoxCode", CompanyObject.POBoxCode);
            htabParams.Add("@MobileNo", CompanyObject.MobileNo);
            htabParams.Add("@ContactNo", CompanyObject.ContactNo);
            htabParams.Add("@EmailId", CompanyObject.EmailId);
            htabParams.Add("@Description", CompanyObject.Description);

            htabParams.Add("@Opr", "I");

            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_Company", htabParams, true);
            return Result;
        }

        public int UpdateRecord()
        {
            Hashtable htabParams = new Hashtable();
            htabParams.Add("@CompanyId", CompanyObject.CompanyId);
            htabParams.Add("@CompanyName", CompanyObject.CompanyName);
            htabParams.Add("@ContactPerson", CompanyObject.ContactPerson);
            htabParams.Add("@Address", CompanyObject.Address);
            htabParams.Add("@Town", CompanyObject.Town);
            htabParams.Add("@POBox", CompanyObject.POBox);
            htabParams.Add("@POBoxCode", CompanyObject.POBoxCode);
            htabParams.Add("@MobileNo", CompanyObject.MobileNo);
            htabParams.Add("@ContactNo", CompanyObject.ContactNo);
            htabParams.Add("@EmailId", CompanyObject.EmailId);
            htabParams.Add("@Description", CompanyObject.Description);

            htabParams.Add("@Opr", "U");

            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_Company", htabParams, true);
            return Result;

        }


        public int DeleteRecord(long ID)
        {
            Hashtable htabParams = new Hashtable();

            htabParams.Add("@CompanyId", ID);
            htabParams.Add("@Opr", "D");


            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_Company", htabParams, true);
            return Result;

        }

        public DataRow GetRecord(long CompanyId)
        {
            return BeanHelper.DBHelper.GetDataRow("Exec usp_Company @Opr = 'G', @CompanyId = " + Convert.ToString(CompanyId));
        }

        public DataTable SearchRecord(string searchstr)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_Company_Search @Search = '" + SqlValue.Text(searchstr) + "'");
        }

        public DataTable CheckCompanyName(string Name, string ID)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_Company_Select @Opr = 'CheckName', @CompanyName = '" + SqlValue.Text(Name) + "', @CompanyId = " + SqlValue.Quoted(ID));
        }
        #endregion
    }
}
