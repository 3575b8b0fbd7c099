/*
 * Records SMS credit transactions through usp_SMSCredit. Insert and update send the credit note
 * number, transaction date, company, quantity, rate per SMS, tax percent and description from
 * SMSCreditObject, and no totals are computed here. Delete and the 'G' lookup take only an id, and
 * SearchRecord builds a text Exec with SqlValue escaping.
 */
using System;
using System.Collections;
using System.Data;
using DBManager = QuickSMS.BusinessAccess;

namespace QuickSMS.BusinessAccess.Bean
{
    public class SMSCreditBean : Interfaces.ICommonOperations, Interfaces.ISMSCredit
    {

        #region Constructor

        public SMSCreditBean()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Read only by InsertRecord and UpdateRecord, and null until assigned.
        /// </summary>
        public Entities.SMSCredit SMSCreditObject { get; set; }

        #endregion

        #region Insert Update Delete

        public int InsertRecord()
        {
            Hashtable htabParams = new Hashtable();

            // The id is a fixed "0" on insert and the entity's SMSCreditId on update.
            htabParams.Add("@SMSCreditId", "0");
            htabParams.Add("@CreditNoteNo", SMSCreditObject.CreditNoteNo);
            htabParams.Add("@TransactionDate", SMSCreditObject.TransactionDate);
            htabParams.Add("@CompanyId", SMSCreditObject.CompanyId);
            htabParams.Add("@Quantity", SMSCreditObject.Quantity);
            htabParams.Add("@RatePerSMS", SMSCreditObject.RatePerSMS);
            htabParams.Add("@TaxPercent", SMSCreditObject.TaxPercent);
            htabParams.Add("@Description", SMSCreditObject.Description);

            htabParams.Add("@Opr", "I");

            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_SMSCredit", htabParams, true);
            return Result;
        }

        public int UpdateRecord()
        {
            Hashtable htabParams = new Hashtable();
            htabParams.Add("@SMSCreditId", SMSCreditObject.SMSCreditId);
            htabParams.Add("@CreditNoteNo", SMSCreditObject.CreditNoteNo);
            htabParams.Add("@TransactionDate", SMSCreditObject.TransactionDate);
            htabParams.Add("@CompanyId", SMSCreditObject.CompanyId);
            htabParams.Add("@Quantity", SMSCreditObject.Quantity);
            htabParams.Add("@RatePerSMS", SMSCreditObject.RatePerSMS);
            htabParams.Add("@TaxPercent", SMSCreditObject.TaxPercent);
            htabParams.Add("@Description", SMSCreditObject.Description);

            htabParams.Add("@Opr", "U");

            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_SMSCredit", htabParams, true);
            return Result;

        }


        public int DeleteRecord(long ID)
        {
            Hashtable htabParams = new Hashtable();

            htabParams.Add("@SMSCreditId", ID);
            htabParams.Add("@Opr", "D");


            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_SMSCredit", htabParams, true);
            return Result;

        }

        public DataTable SearchRecord(string CompanyId, string searchstr)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_SMSCredit_Search @CompanyId = " + SqlValue.Quoted(CompanyId) + ", @Search = '" + SqlValue.Text(searchstr) + "'");
        }

        public DataRow GetRecord(long SMSCreditId)
        {
            return BeanHelper.DBHelper.GetDataRow("Exec usp_SMSCredit @Opr = 'G', @SMSCreditId = " + Convert.ToString(SMSCreditId));
        }
        #endregion
    }
}
