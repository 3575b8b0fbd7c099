/*
 * Stores and reads a company's SMS gateway settings in the same way as the email settings.
 * InsertRecord sends the fields of SMSSettingsObject to usp_SMSSettings, and GetRecord reads rows
 * by company id. The object must be assigned before InsertRecord runs.
 */
using System.Data;
using QuickSMS.Entities;
using QuickSMS.DBAccess;
using QuickSMS.Interfaces;
using System.Collections;


namespace QuickSMS.BusinessAccess.Bean
{
    public class SMSSettingsBean
    {
        #region Class Contructor

        public SMSSettingsBean()
        {

        }

        #endregion

        #region Class Property

        public SMSSettings SMSSettingsObject { get; set; }

        #endregion

        #region Bean Methods

        public int InsertRecord()
        {
            Hashtable htParams = new Hashtable();
            // Only these four fields are sent. TotalSMS is read back by GetRecord but is never
            // written here.
            htParams.Add("@CompanyId", SMSSettingsObject.CompanyId);
            htParams.Add("@UserName", SMSSettingsObject.UserName);
            htParams.Add("@UserPassword", SMSSettingsObject.UserPassword);
            htParams.Add("@SenderId", SMSSettingsObject.SenderId);

            int retVal = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_SMSSettings", htParams, true);
            return retVal;
        }



        public DataTable GetRecord(int CompanyId)
        {
            // The int company id is appended as digits, so 7 becomes "Where CompanyId = 7".
            DataTable dtResult = BeanHelper.DBHelper.FillTable("Select ID, UserName, UserPassword, SenderId, TotalSMS From SMSSettings Where CompanyId = " + CompanyId);

            return dtResult;
        }


        #endregion

    }
}
