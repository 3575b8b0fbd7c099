/*
 * Writes error records to usp_prjErrors and checks whether a given stack trace is already stored.
 * The entity is created on first read, so ExecuteData never dereferences a null object.
 */
using System;
using System.Collections;
using DBManager = QuickSMS.BusinessAccess;
using QuickSMS.Entities;

namespace QuickSMS.BusinessAccess.Bean
{
    public class QuickSMSErrorsBean : Interfaces.IQuickSMSErrors
    {
        private Entities.QuickSMSErrors _QuickSMSErrors = null;
        public QuickSMS.Entities.QuickSMSErrors QuickSMSErrors
        {
            // Creates an empty entity the first time it is read. Assigning null makes the next
            // read create a fresh one.
            get
            {
                if (_QuickSMSErrors == null)
                    return _QuickSMSErrors = new QuickSMS.Entities.QuickSMSErrors();
                else
                    return _QuickSMSErrors;
            }
            set
            {
                _QuickSMSErrors = value;
            }
        }
     
        public int ExecuteData(string opr)
        {
            Hashtable htabParams = new Hashtable();

            htabParams.Add("@ErrorId", QuickSMSErrors.ErrorId);
            htabParams.Add("@FormName", QuickSMSErrors.FormName);
            htabParams.Add("@FunctionName", QuickSMSErrors.FunctionName);
            htabParams.Add("@FilePath", QuickSMSErrors.FilePath);
            htabParams.Add("@ErrorDate", QuickSMSErrors.ErrorDate);
            htabParams.Add("@IsSent", QuickSMSErrors.IsSent);
            htabParams.Add("@ErrorMessage", QuickSMSErrors.ErrorMessage);
            htabParams.Add("@ErrorSource", QuickSMSErrors.ErrorSource);
            htabParams.Add("@ErrorStack", QuickSMSErrors.ErrorStack);
            htabParams.Add("@ErrorInnerEx", QuickSMSErrors.ErrorInnerEx);
            htabParams.Add("@ErrorData", QuickSMSErrors.ErrorData);
            htabParams.Add("@OpType", opr);

            return BeanHelper.DBHelper.ExecuteStoredProcedure("usp_prjErrors",htabParams,true);          
        }

        public bool IsExists(string ErrorStack)
        {
            return Convert.ToBoolean(DBManager.BeanHelper.DBHelper.ExecuteScalar("Exec usp_prjErrors @OpType ='EC', @ErrorStack ='" + SqlValue.Text(ErrorStack) + "'"));
        }
    }
}
