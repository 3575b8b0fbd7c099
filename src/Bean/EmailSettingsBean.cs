/*
 * Stores and reads a company's mail server settings. InsertRecord copies the fields of
 * EmailSettingsObject into named parameters for the usp_EmailSettings procedure, and GetRecord
 * selects the stored rows by company id. EmailSettingsObject must be set before InsertRecord runs.
 */
using System.Data;
using QuickSMS.Entities;
using QuickSMS.DBAccess;
using QuickSMS.Interfaces;
using System.Collections;


namespace QuickSMS.BusinessAccess.Bean
{
    public class EmailSettingsBean
    {
        #region Class Contructor

        public EmailSettingsBean()
        {

        }

        #endregion

        #region Class Property

        public EmailSettings EmailSettingsObject { get; set; }

        #endregion

        #region Bean Methods

        public int InsertRecord()
        {
            Hashtable htParams = new Hashtable();
            // Each key must match a parameter name of usp_EmailSettings. Hashtable.Add throws on a
            // duplicate key.
            htParams.Add("@CompanyId", EmailSettingsObject.CompanyId);
            htParams.Add("@SMTPUserName", EmailSettingsObject.SMTPUserName);
            htParams.Add("@SMTPPassword", EmailSettingsObject.SMTPPassword);
            htParams.Add("@SMTPServer", EmailSettingsObject.SMTPServer);
            htParams.Add("@SMTPPort", EmailSettingsObject.SMTPPort);
            htParams.Add("@EnableSSL", EmailSettingsObject.EnableSSL);

            // The helper's integer result is returned unchanged, and the third argument is
            // forwarded as given.
            int retVal = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_EmailSettings", htParams, true);
            return retVal;
        }


        public DataTable GetRecord(long CompanyId)
        {
            // CompanyId is a long, so its text is only digits and an optional minus sign; for
            // example, 42 ends the query with "Where CompanyId = 42".
            DataTable dtResult = BeanHelper.DBHelper.FillTable("Select ID, CompanyId, SMTPUserName, SMTPPassword, SMTPServer, SMTPPort, EnableSSL From EmailSettings Where CompanyId = " + CompanyId);

            return dtResult;
        }

        #endregion

    }
}
