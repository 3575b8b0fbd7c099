/*
 * Keeps one lazily created, application-wide instance of the data access helper and of each
 * business bean, exposed as static properties. Each getter builds its object on first read and
 * returns the cached one afterwards. Each setter replaces the cached object, and assigning null
 * makes the next read build a new one. Beans such as CourierSheetBean reach the database through
 * BeanHelper.DBHelper, so replacing it changes where every bean's later calls go;
 * GlobalFunctions.SendMail does exactly that. Because the fields are static, all requests share
 * these instances and any state they carry, such as CourierSheetBean.CourierSheetObject.
 */
using QuickSMS.DBAccess;
using Bean = QuickSMS.BusinessAccess.Bean;

namespace QuickSMS.BusinessAccess
{
    /// <summary>
    /// Static, so it is never instantiated; its fields live as long as the application domain.
    /// </summary>
    public static class BeanHelper
    {
        #region Private variables

        /// <summary>
        /// Backing field for DBHelper; null until the first read, or again after null is assigned.
        /// </summary>
        private static DBHelper _DBHelper;
        private static Bean.UserRoleBean _UserRoleBean;
        private static Bean.UserMasterBean _UserMasterBean;
        private static Bean.EmailSettingsBean _EmailSettingsBean;
        private static Bean.SMSSettingsBean _SMSSettingsBean;
        private static Bean.QuickSMSErrorsBean _QuickSMSErrorsBean;
        private static Bean.ClientGroupBean _ClientGroupBean;
        private static Bean.CompanyBean _CompanyBean;
        private static Bean.SMSCreditBean _SMSCreditBean;
        private static Bean.ClientBean _ClientBean;
        /// <summary>
        /// Holds the single CourierSheetBean, whose CourierSheetObject property is shared by
        /// everyone who uses this instance.
        /// </summary>
        private static Bean.CourierSheetBean _CourierSheetBean;
        private static Bean.SMSSchedulerBean _SMSSchedulerBean;
        private static Bean.EmailSchedulerBean _EmailSchedulerBean;
        #endregion

        #region Public properties

        /// <summary>
        /// To get singleton instance of DBHelper class.
        /// </summary>
        public static DBHelper DBHelper
        {
            // Builds the helper with its parameterless constructor on first read. The assignment
            // expression both stores and returns the object, so the first read and every later
            // read give the same instance.
            get
            {
                if (_DBHelper == null)
                    return _DBHelper = new DBHelper();
                else
                    return _DBHelper;
            }
            // Replaces the helper for all later readers. SendMail uses this to install a new
            // DBHelper built from the current one's ConnectionString and ProviderName.
            set
            {
                _DBHelper = value;
            }
        }

        /// <summary>
        /// To get singleton instance of the UserRoleBean class
        /// </summary>
        public static Bean.UserRoleBean UserRoleBean
        {
            // First read builds a UserRoleBean; later reads reuse it until the setter replaces it.
            get
            {
                if (_UserRoleBean == null)
                    return _UserRoleBean = new Bean.UserRoleBean();
                else
                    return _UserRoleBean;
            }
            // Assigning null discards the cached bean, and the next read constructs a fresh one.
            set
            {
                _UserRoleBean = value;
            }
        }

        /// <summary>
        /// To get singleton instance of the UserMasterBean class
        /// </summary>
        public static Bean.UserMasterBean UserMasterBean
        {
            // UserMasterBean is cached in the same way, one instance for the whole application.
            get
            {
                if (_UserMasterBean == null)
                    return _UserMasterBean = new Bean.UserMasterBean();
                else
                    return _UserMasterBean;
            }
            set
            {
                _UserMasterBean = value;
            }
        }

        /// <summary>
        /// Settings beans for e-mail and SMS follow the same create-on-first-read rule.
        /// </summary>
        public static Bean.EmailSettingsBean EmailSettingsBean
        {
            get
            {
                if (_EmailSettingsBean == null)
                    return _EmailSettingsBean = new Bean.EmailSettingsBean();
                else
                    return _EmailSettingsBean;
            }
            set
            {
                _EmailSettingsBean = value;
            }
        }

        public static Bean.SMSSettingsBean SMSSettingsBean
        {
            get
            {
                if (_SMSSettingsBean == null)
                    return _SMSSettingsBean = new Bean.SMSSettingsBean();
                else
                    return _SMSSettingsBean;
            }
            set
            {
                _SMSSettingsBean = value;
            }
        }

        /// <summary>
        /// Error-logging bean; callers that replace it through the setter affect every later
        /// reader.
        /// </summary>
        public static Bean.QuickSMSErrorsBean QuickSMSErrorsBean
        {
            get
            {
                if (_QuickSMSErrorsBean == null)
                    return _QuickSMSErrorsBean = new Bean.QuickSMSErrorsBean();
                else
                    return _QuickSMSErrorsBean;
            }
            set
            {
                _QuickSMSErrorsBean = value;
            }
        }

        public static Bean.ClientGroupBean ClientGroupBean
        {
            get
            {
                if (_ClientGroupBean == null)
                    return _ClientGroupBean = new Bean.ClientGroupBean();
                else
                    return _ClientGroupBean;
            }
            set
            {
                _ClientGroupBean = value;
            }
        }
        public static Bean.CompanyBean CompanyBean
        {
            get
            {
                if (_CompanyBean == null)
                    return _CompanyBean = new Bean.CompanyBean();
                else
                    return _CompanyBean;
            }
            set
            {
                _CompanyBean = value;
            }
        }

        public static Bean.SMSCreditBean SMSCreditBean
        {
            get
            {
                if (_SMSCreditBean == null)
                    return _SMSCreditBean = new Bean.SMSCreditBean();
                else
                    return _SMSCreditBean;
            }
            set
            {
                _SMSCreditBean = value;
            }
        }

        /// <summary>
        /// ClientBean is shared the same way, so any state it holds is visible across requests.
        /// </summary>
        public static Bean.ClientBean ClientBean
        {
            get
            {
                if (_ClientBean == null)
                    return _ClientBean = new Bean.ClientBean();
                else
                    return _ClientBean;
            }
            set
            {
                _ClientBean = value;
            }
        }

        /// <summary>
        /// A caller that sets CourierSheetObject and then calls a write method is working on this
        /// one shared bean, not on a private copy.
        /// </summary>
        public static Bean.CourierSheetBean CourierSheetBean
        {
            get
            {
                if (_CourierSheetBean == null)
                    return _CourierSheetBean = new Bean.CourierSheetBean();
                else
                    return _CourierSheetBean;
            }
            set
            {
                _CourierSheetBean = value;
            }
        }

        public static Bean.SMSSchedulerBean SMSSchedulerBean
        {
            get
            {
                if (_SMSSchedulerBean == null)
                    return _SMSSchedulerBean = new Bean.SMSSchedulerBean();
                else
                    return _SMSSchedulerBean;
            }
            set
            {
                _SMSSchedulerBean = value;
            }
        }

        /// <summary>
        /// Last of the lazily built beans. A new bean needs a matching private field above and a
        /// property in this same form.
        /// </summary>
        public static Bean.EmailSchedulerBean EmailSchedulerBean
        {
            get
            {
                if (_EmailSchedulerBean == null)
                    return _EmailSchedulerBean = new Bean.EmailSchedulerBean();
                else
                    return _EmailSchedulerBean;
            }
            set
            {
                _EmailSchedulerBean = value;
            }
        }

        #endregion
    }
}
