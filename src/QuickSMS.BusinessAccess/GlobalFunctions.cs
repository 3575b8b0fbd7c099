/*
 * Provides static helpers for the ASP.NET pages: session reads and writes with login checks built
 * on them, string and date conversions, Base64 encoding of stored passwords, e-mail and SMS
 * sending, grid export to a spreadsheet download, and per-role permission lookups. Most members
 * use HttpContext.Current, so they need an active request with session state. SendMail reads SMTP
 * settings through BeanHelper.DBHelper, decodes the stored password with Decrypt, and sends the
 * thread's shared Message. Export calls PrepareControlForExport to turn interactive controls into
 * plain text before it renders the grid rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using Web = System.Web;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Net.NetworkInformation;
using System.Net;
using System.IO;
using System.Net.Mail;

namespace QuickSMS.BusinessAccess
{
    public class GlobalFunctions
    {
        /// <summary>
        /// ThreadStatic gives each thread its own field, and the getter creates the message lazily,
        /// so repeated SendMail calls on one thread reuse the same MailMessage object.
        /// </summary>
        [ThreadStatic]
        private static MailMessage _Message;
        public static MailMessage Message
        {
            get
            {
                if (_Message == null)
                    return _Message = new MailMessage();
                else
                    return _Message;
            }
            set
            {
                _Message = new MailMessage();
            }
        }

        /// <summary>
        /// Per-thread SMTP client, replaced with a new SmtpClient on every call to the
        /// settings-based SendMail.
        /// </summary>
        [ThreadStatic]
        static SmtpClient SmtpServer;

        #region File name from URL
        /// <summary>
        /// Path.GetFileName returns the text after the last directory separator, so
        /// "docs/report.pdf" gives "report.pdf".
        /// </summary>
        public static String GetFileNameFromURL(String name)
        {
            return Path.GetFileName(name);
        }
        #endregion

        #region Encrypt

        public static string Encrypt(string strText)
        {
            try
            {
                // Takes the text's ASCII bytes and encodes them as Base64, so "abc" becomes
                // "YWJj". The ASCII encoder turns any character outside ASCII into '?' before
                // encoding.
                byte[] encbuff = System.Text.Encoding.ASCII.GetBytes(strText);
                string encrypted = System.Convert.ToBase64String(encbuff);
                return encrypted;
            }
            catch (Exception ex)
            {
                // Any exception, such as one from a null strText, comes back as the exception's
                // message in place of encoded text, and nothing is thrown.
                return ex.Message;
            }
        }

        #endregion Encrypt

        #region Decrypt

        public static string Decrypt(string strText)
        {
            try
            {
                // Reverses Encrypt, so "YWJj" decodes to the bytes of "abc". Text that is not
                // valid Base64 raises FormatException, and its message is then returned in place
                // of a decoded value.
                byte[] decbuff = System.Convert.FromBase64String(strText);
                string decrypted = System.Text.Encoding.ASCII.GetString(decbuff);
                return decrypted;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        #endregion Decrypt

        #region LoginCheck
        public static void LoginCheck(string returnURL)
        {
            // FromSession already returns an empty string for a missing key, so any non-empty
            // value stored under "Loggedin" counts as logged in.
            if (string.IsNullOrEmpty(Convert.ToString(GlobalFunctions.FromSession("Loggedin"))))
            {
                // Response.Redirect with one argument ends the current response, so code after
                // this call does not run when the user is redirected.
                HttpContext.Current.Response.Redirect("login.aspx?returnURL=" + returnURL);
            }
        }

        /// <summary>
        /// Same test as LoginCheck without redirecting; true means a non-empty "Loggedin" value
        /// exists.
        /// </summary>
        public static Boolean LoginCheckReturn()
        {
            Boolean result = true;
            if (string.IsNullOrEmpty(Convert.ToString(GlobalFunctions.FromSession("Loggedin"))))
            {
                result = false;
            }

            return result;
        }
        #endregion

        #region Front Login Check for Front Users
        /// <summary>
        /// Front-end users are tracked under the separate key "Loggedin_front", so a "Loggedin"
        /// value alone does not satisfy this check.
        /// </summary>
        public static void FrontLoginCheck(string returnURL)
        {
            if (string.IsNullOrEmpty(Convert.ToString(GlobalFunctions.FromSession("Loggedin_front"))))
            {
                HttpContext.Current.Response.Redirect("login.aspx?returnURL=" + returnURL);
            }
        }

        public static Boolean FrontLoginCheckReturn()
        {
            Boolean result = true;
            if (string.IsNullOrEmpty(Convert.ToString(GlobalFunctions.FromSession("Loggedin_front"))))
            {
                result = false;
            }

            return result;
        }
        #endregion Front Login Check for Front Users

        #region FromSession method
        /// <summary>
        /// To Read data from session
        /// </summary>
        /// <param name="Name">Session name</param>
        /// <returns>Returns session value</returns>
        public static String FromSession(String Name)
        {
            // Convert.ToString turns a missing key (null) into an empty string and any stored
            // object into its ToString text, so a missing key gives "" and not null.
            return Convert.ToString(HttpContext.Current.Session[Name]);
        }
        #endregion FromSession method

        #region ToSession method
        /// <summary>
        /// To Write data to Session
        /// </summary>
        /// <param name="Name">Session name</param>
        /// <param name="Value">Session Value</param>
        public static void ToSession(String Name, String Value)
        {
            // The value is stored as a string; FromSession reads back the same text.
            HttpContext.Current.Session[Name] = Value;
        }
        #endregion ToSession method

        #region AddQuota method
        /// <summary>
        /// To add single quota in string for databse operation like single qoute to seond qute
        /// </summary>
        /// <param name="Name">Receivng string</param>
        /// <returns>Returns string</returns>
        public static String AddQuota(String Name)
        {
            // Doubles each single quote and then trims, so " it's " becomes "it''s", ready for a
            // SQL string literal. A null Name throws NullReferenceException.
            return Name.Replace("'", "''").Trim();
        }
        #endregion AddQuota method

        #region RemoveQuota method
        /// <summary>
        /// To remove quota from string, convert second quote to single quote
        /// </summary>
        /// <param name="Name">Receving string</param>
        /// <returns>Retruns string</returns>
        public static String RemoveQuota(String Name)
        {
            // Inverse of AddQuota except for the trimmed whitespace: "it''s" becomes "it's".
            return Name.Replace("''", "'").Trim();
        }
        #endregion RemoveQuota method

        #region Get Mac Address
        /// <summary>
        /// To get Mac Address of Device
        /// </summary>
        /// <returns>MAC Address in string</returns>
        public static string GetMACAddress()
        {
            // Try and get MAC-Address from Cookies
            string MAC = string.Empty;
            // A non-empty "VehicleMapping" cookie value takes priority and is returned unchanged.
            if (HttpContext.Current.Request.Cookies["VehicleMapping"] != null)
                MAC = Convert.ToString(HttpContext.Current.Request.Cookies["VehicleMapping"].Value);

            if (!String.IsNullOrEmpty(MAC))
                return MAC;
            else
            {
                string macAddresses = string.Empty;

                // Otherwise it uses the first interface reported as Up on the machine running this
                // code, in the order GetAllNetworkInterfaces returns them. If no interface is up,
                // the result stays empty.
                NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up)
                    .FirstOrDefault();
                if (nic != null)
                    macAddresses = Convert.ToString(nic.GetPhysicalAddress());

                return macAddresses;
            }
        }
        #endregion Get Mac Address

        /// <summary>
        /// Returns the reply's Address when the ping succeeds and null for any other status, such
        /// as a timeout. Ping.Send throws if the host name cannot be resolved.
        /// </summary>
        public static IPAddress GetIPAddress(string hostName)
        {
            Ping ping = new Ping();
            PingReply pngReply = ping.Send(hostName);
            if (pngReply.Status == IPStatus.Success)
            {
                return pngReply.Address;
            }
            return null;
        }

        #region SessionRemove method
        /// <summary>
        /// To remove data from session
        /// </summary>
        /// <param name="Name">Session Name</param>
        public static void RemoveSession(String Name)
        {
            // Removes one key; HttpSessionState.Remove ignores a key that is not present.
            HttpContext.Current.Session.Remove(Name);
        }
        #endregion SessionRemove method

        #region SessionRemoveAll method
        /// <summary>
        /// To remove all session
        /// </summary>
        public static void RemoveAllSession()
        {
            // RemoveAll empties the values at once for the rest of this request, and Abandon ends
            // the session so the next request starts a new one.
            HttpContext.Current.Session.RemoveAll();
            HttpContext.Current.Session.Abandon();
        }
        #endregion SessionRemoveAll method

        #region GetDate method
        /// <summary>
        /// To convert the given date from dd/MM/yyyy format to a date
        /// </summary>
        /// <param name="sDate">Date in string</param>
        /// <returns>Retruns date</returns>
        public static DateTime GetDate(string sDate)
        {
            // Reads fixed positions of a dd/MM/yyyy string (day at 0-1, month at 3-4, year at 6-9)
            // and reorders them year first as yyyy/MM/dd before parsing. A string shorter than 10
            // characters throws ArgumentOutOfRangeException.
            return Convert.ToDateTime(sDate.Substring(6, 4) + "/" + sDate.Substring(3, 2) + "/" + sDate.Substring(0, 2));
        }
        #endregion GetDate method

        #region Get Date-time method
        /// <summary>
        /// To format the given date with time as dd-MMM-yyyy HH:mm
        /// </summary>
        /// <param name="sDate">Date with time</param>
        /// <returns>Retruns date with time</returns>
        public static string GetDate_Time(string sDate)
        {
            // Parses with the current culture, then formats with the culture's month abbreviation
            // and 24-hour time, so a quarter past two in the afternoon ends in "14:15".
            return Convert.ToDateTime(sDate).ToString("dd-MMM-yyyy HH:mm");
        }

        #endregion Get Date-time method

        public static DateTime GetCurrentDate()
        {
            try
            {
                // Builds month/day/year hour:minute text from DateTime.Now and parses it with the
                // invariant culture, which reads the month first. Seconds are dropped, so 14:07:45
                // comes back as 14:07:00.
                return Convert.ToDateTime(DateTime.Now.Month + "/" + DateTime.Now.Day + "/" + DateTime.Now.Year + " " + DateTime.Now.Hour + ":" + DateTime.Now.Minute, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                // Fallback if the invariant parse throws: the same parts in day/month order,
                // parsed with the current culture.
                return Convert.ToDateTime(DateTime.Now.Day + "/" + DateTime.Now.Month + "/" + DateTime.Now.Year + " " + DateTime.Now.Hour + ":" + DateTime.Now.Minute);
            }
        }


        public static bool SendMail(int CompanyId, string MailTo, string EmailSubject, string EmailBody, ref string sErr)
        {
            bool blnRes = false;
            try
            {
                DataTable dtEmailSettings = new DataTable();
                // Replaces the shared BeanHelper.DBHelper with a new one built from the current
                // connection string and provider, so every bean that uses BeanHelper afterwards
                // gets this new instance.
                BeanHelper.DBHelper = new DBAccess.DBHelper(BeanHelper.DBHelper.ConnectionString, BeanHelper.DBHelper.ProviderName);
                // CompanyId is an int and is appended as digits. Only the first matching settings
                // row is used below. With no row the method returns false and leaves sErr
                // unchanged.
                dtEmailSettings = BeanHelper.DBHelper.FillTable("Select * From EmailSettings Where CompanyId = " + CompanyId);
                if (dtEmailSettings != null && dtEmailSettings.Rows.Count > 0)
                {
                    Message.From = new MailAddress(Convert.ToString(dtEmailSettings.Rows[0]["SMTPUserName"]));
                    // Message is the per-thread instance reused across calls, so recipients and
                    // alternate views from a previous send are cleared first.
                    Message.To.Clear();
                    Message.AlternateViews.Clear();
                    // Each ';'-separated part is added as given. Adding an empty or malformed
                    // address throws, and that exception ends in the catch below.
                    string[] MailAddress = MailTo.Split(';');
                    foreach (string Address in MailAddress)
                        Message.To.Add(Address);

                    Message.Subject = EmailSubject;
                    Message.IsBodyHtml = true;
                    Message.Body = EmailBody;


                    // logo.jpg is read from the application's base directory. If the file is
                    // missing, the LinkedResource constructor throws and the send is reported as
                    // failed.
                    var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logo.jpg");
                    AlternateView avHtmlBody = AlternateView.CreateAlternateViewFromString(Message.Body, null, "text/html");
                    LinkedResource logoResourceLinked = new LinkedResource(path, "image/jpeg");
                    // The HTML body can show the logo by referring to cid:imglogo, which matches
                    // this ContentId.
                    logoResourceLinked.ContentId = "imglogo";
                    avHtmlBody.LinkedResources.Add(logoResourceLinked);
                    Message.AlternateViews.Add(avHtmlBody);

                    SmtpServer = new SmtpClient(Convert.ToString(dtEmailSettings.Rows[0]["SMTPServer"]));
                    // Timeout is in milliseconds, so the send waits up to 100 seconds.
                    SmtpServer.Timeout = 100000;
                    SmtpServer.Port = Convert.ToInt32(dtEmailSettings.Rows[0]["SMTPPort"]);
                    // The stored SMTPPassword is Base64 text and is decoded with Decrypt before it
                    // is used as the credential's password.
                    SmtpServer.Credentials = new System.Net.NetworkCredential(Convert.ToString(dtEmailSettings.Rows[0]["SMTPUserName"]), Decrypt(Convert.ToString(dtEmailSettings.Rows[0]["SMTPPassword"])));
                    // EnableSSL is converted through its string form, so the column must hold text
                    // Boolean.Parse accepts, such as "True" or "False".
                    SmtpServer.EnableSsl = Convert.ToBoolean(dtEmailSettings.Rows[0]["EnableSSL"].ToString());
                    SmtpServer.Send(Message);
                    blnRes = true;
                    sErr = string.Empty;
                }

            }
            catch (Exception ex)
            {
                // Any failure, from the settings query to the SMTP send, returns false with the
                // exception message in sErr.
                blnRes = false;
                sErr = ex.Message;
            }

            return blnRes;
        }

        /// <summary>
        /// Sends a message built by the caller with explicit SMTP settings. Unlike the overload
        /// above, it reads no database settings, uses a local client instead of the per-thread one,
        /// and takes the password as given.
        /// </summary>
        public static bool SendMail(MailMessage Message, string smtpUserName, string smtpPassword, string smtpServer, int smtpPort, bool blnEnableSSL, ref string sError)
        {
            try
            {
                SmtpClient SmtpServer = new SmtpClient(smtpServer);

                SmtpServer.Port = smtpPort;
                SmtpServer.Credentials = new System.Net.NetworkCredential(smtpUserName, smtpPassword);
                SmtpServer.EnableSsl = blnEnableSSL;
                SmtpServer.Timeout = 100000;

                SmtpServer.Send(Message);
                // Success clears sError; a failure returns false with the exception text.
                sError = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                return false;
            }
        }

        public static string SendSMS(string SMSAPI, string SMSUserName, string SMSPassword, string SMSSenderId, string PhoneNo, string Message, ref string sErr)
        {
            string Result = string.Empty;
            string Url = SMSAPI;

            // Ampersands are removed before encoding, so "Tea & cake" is sent as "Tea  cake",
            // which URL-encodes to Tea++cake.
            Message = Message.Replace("&", string.Empty);

            // SMSAPI is a URL template. Each bracketed token is replaced by the URL-encoded value,
            // and a token missing from the template leaves that value out of the request.
            Url = Url.Replace("[User]", HttpUtility.UrlEncode(SMSUserName));
            Url = Url.Replace("[Password]", HttpUtility.UrlEncode(SMSPassword));
            Url = Url.Replace("[Mobile]", HttpUtility.UrlEncode(PhoneNo));
            Url = Url.Replace("[SenderId]", HttpUtility.UrlEncode(SMSSenderId));
            Url = Url.Replace("[SMS]", HttpUtility.UrlEncode(Message));

            try
            {
                // The values travel in the URL. The POST body is empty because the request stream
                // is opened and closed without writing anything.
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
                httpWebRequest.ContentType = "application/json; charset=utf-8";
                httpWebRequest.Accept = "application/json, text/javascript, */*";
                httpWebRequest.Method = "POST";

                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Flush();
                    streamWriter.Close();
                }

                // The raw response text is both returned and copied into sErr, so sErr carries the
                // provider's reply even on success.
                HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    Result = streamReader.ReadToEnd();
                    sErr = Result;
                }

                
            }
            catch (Exception ex)
            {
                // On failure the result stays empty, and sErr gets the exception message followed
                // by the unfilled SMSAPI template.
                sErr = ex.Message + ", " + SMSAPI;
            }

            return Result;
        }

        public static void Export(String fileName, GridView gv)
        {
            // Clears anything already buffered so the download holds only the rendered table. It
            // is sent with an Excel content type as an attachment named fileName.
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.AddHeader("content-disposition",
             string.Format("attachment; filename={0}", fileName));
            HttpContext.Current.Response.ContentType = "application/vnd.ms-excel";
            using (StringWriter sw = new StringWriter())
            {
                using (HtmlTextWriter htw = new HtmlTextWriter(sw))
                {
                    //  Create a table to contain the grid
                    Table table = new Table();

                    //  include the gridline settings
                    table.GridLines = GridLines.Both;

                    //  add the header row to the table
                    if (gv.HeaderRow != null)
                    {
                        // Each row is converted to text controls before it is added to a new
                        // Table, and that Table is what gets rendered, not the GridView.
                        GlobalFunctions.PrepareControlForExport(gv.HeaderRow);
                        table.Rows.Add(gv.HeaderRow);
                    }

                    //  add each of the data rows to the table
                    foreach (GridViewRow row in gv.Rows)
                    {
                        GlobalFunctions.PrepareControlForExport(row);
                        table.Rows.Add(row);
                    }

                    //  render the table into the htmlwriter
                    table.RenderControl(htw);
                    //  render the htmlwriter into the response
                    HttpContext.Current.Response.Write(sw.ToString());
                    // Response.End stops the request after the write, so nothing the page renders
                    // later is appended to the file, and code after an Export call does not run.
                    HttpContext.Current.Response.End();
                }
            }
        }

        /// <summary>
        /// Walks a control tree and swaps each LinkButton, ImageButton, HyperLink, DropDownList,
        /// CheckBox, TextBox and HiddenField for a LiteralControl holding its visible text or
        /// value. It recurses so nested controls are flattened too.
        /// </summary>
        private static void PrepareControlForExport(Control control)
        {
            for (int i = 0; i < control.Controls.Count; i++)
            {
                Control current = control.Controls[i];
                if (current is LinkButton)
                {
                    // Remove followed by AddAt(i) keeps the replacement at the same index, so the
                    // loop counter still lines up with the next sibling.
                    control.Controls.Remove(current);
                    control.Controls.AddAt(i, new LiteralControl((current as LinkButton).Text));
                }
                else if (current is ImageButton)
                {
                    control.Controls.Remove(current);
                    // An ImageButton exports its AlternateText because it has no Text property.
                    control.Controls.AddAt(i, new LiteralControl((current as ImageButton).AlternateText));
                }
                else if (current is HyperLink)
                {
                    control.Controls.Remove(current);
                    control.Controls.AddAt(i, new LiteralControl((current as HyperLink).Text));
                }
                else if (current is DropDownList)
                {
                    control.Controls.Remove(current);
                    // Exports the selected item's display text, not its value.
                    control.Controls.AddAt(i, new LiteralControl((current as DropDownList).SelectedItem.Text));
                }
                else if (current is CheckBox)
                {
                    control.Controls.Remove(current);
                    // Check boxes export as the words True or False.
                    control.Controls.AddAt(i, new LiteralControl((current as CheckBox).Checked ? "True" : "False"));
                }
                else if (current is TextBox)
                {
                    control.Controls.Remove(current);
                    control.Controls.AddAt(i, new LiteralControl((current as TextBox).Text));
                }
                else if (current is HiddenField)
                {
                    control.Controls.Remove(current);
                    control.Controls.AddAt(i, new LiteralControl((current as HiddenField).Value));
                }
                // Recurses into current's own children. For a replaced control this is the
                // detached original, not the new literal.
                if (current.HasControls())
                {
                    GlobalFunctions.PrepareControlForExport(current);
                }
            }
        }

        /// <summary>
        /// Always turns paging on with ten rows per page; pageAllow is fixed to true, so the
        /// PageSize line always runs.
        /// </summary>
        public static void SetPaging(ref GridView grd)
        {
            bool pageAllow = true;
            int pagesize = 10;
            grd.AllowPaging = pageAllow;
            if (pageAllow) grd.PageSize = pagesize;
        }

        public static bool GetUserRight(string PageName, Int64 UserRoleId, string AuthenticationFor)
        {
            string Query = string.Empty;
            // Null becomes empty and single quotes are doubled so the name fits the SQL string
            // literal below, so "o'x.aspx" becomes "o''x.aspx".
            PageName = (PageName ?? string.Empty).Replace("'", "''");

            // AuthenticationFor picks which right column is read: View, Save, Update, Delete or
            // Export, matched case-sensitively. Any other value leaves Query empty.
            switch (AuthenticationFor)
            {
                case "View":
                    {
                        Query = "Select IsView\r\n" +
                                    "                    From UserRoleRights URR \r\n\t" +
                                        "                    Inner Join DefaultForms DF On URR.FormId = DF.FormId\r\n" +
                                        "                    Where URR.UserRoleId = " + UserRoleId.ToString() + " And DF.FormHRef = '" + PageName + "'";
                        break;
                    }
                case "Save":
                    {
                        Query = "Select IsSave\r\n" +
                                    "                    From UserRoleRights URR \r\n\t" +
                                        "                    Inner Join DefaultForms DF On URR.FormId = DF.FormId\r\n" +
                                        "                    Where URR.UserRoleId = " + UserRoleId.ToString() + " And DF.FormHRef = '" + PageName + "'";
                        break;
                    }

                case "Update":
                    {
                        Query = "Select IsUpdate\r\n" +
                                    "                    From UserRoleRights URR \r\n\t" +
                                        "                    Inner Join DefaultForms DF On URR.FormId = DF.FormId\r\n" +
                                        "                    Where URR.UserRoleId = " + UserRoleId.ToString() + " And DF.FormHRef = '" + PageName + "'";
                        break;
                    }

                case "Delete":
                    {
                        Query = "Select IsDelete\r\n" +
                                    "                    From UserRoleRights URR \r\n\t" +
                                        "                    Inner Join DefaultForms DF On URR.FormId = DF.FormId\r\n" +
                                        "                    Where URR.UserRoleId = " + UserRoleId.ToString() + " And DF.FormHRef = '" + PageName + "'";
                        break;
                    }

                case "Export":
                    {
                        Query = "Select IsExport\r\n" +
                                    "                    From UserRoleRights URR \r\n\t" +
                                        "                    Inner Join DefaultForms DF On URR.FormId = DF.FormId\r\n" +
                                        "                    Where URR.UserRoleId = " + UserRoleId.ToString() + " And DF.FormHRef = '" + PageName + "'";
                        break;
                    }
            }
            try
            {
                // Convert.ToInt32 turns a null scalar into 0, so only a stored value of 1 grants
                // the right; any exception returns false.
                int iValue = Convert.ToInt32(BeanHelper.DBHelper.ExecuteScalar(Query));
                return (iValue == 1 ? true : false);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same lookup as the overload above, but it matches only DefaultForms rows whose IsPage
        /// equals the given int, which is appended as digits.
        /// </summary>
        public static bool GetUserRight(string PageName, Int64 UserRoleId, string AuthenticationFor, int IsPage)
        {
            string Query = string.Empty;
            PageName = (PageName ?? string.Empty).Replace("'", "''");

            switch (AuthenticationFor)
            {
                case "View":
                    {
                        Query = "Select IsView\r\n" +
                                    "                    From UserRoleRights URR \r\n\t" +
                                        "                    Inner Join DefaultForms DF On URR.FormId = DF.FormId\r\n" +
                                        "                    Where URR.UserRoleId = " + UserRoleId.ToString() + " And DF.FormHRef = '" + PageName + "' And DF.IsPage = " + IsPage;
                        break;
                    }
                case "Save":
                    {
                        Query = "Select IsSave\r\n" +
                                    "                    From UserRoleRights URR \r\n\t" +
                                        "                    Inner Join DefaultForms DF On URR.FormId = DF.FormId\r\n" +
                                        "                    Where URR.UserRoleId = " + UserRoleId.ToString() + " And DF.FormHRef = '" + PageName + "' And DF.IsPage = " + IsPage;
                        break;
                    }

                case "Update":
                    {
                        Query = "Select IsUpdate\r\n" +
                                    "                    From UserRoleRights URR \r\n\t" +
                                        "                    Inner Join DefaultForms DF On URR.FormId = DF.FormId\r\n" +
                                        "                    Where URR.UserRoleId = " + UserRoleId.ToString() + " And DF.FormHRef = '" + PageName + "' And DF.IsPage = " + IsPage;
                        break;
                    }

                case "Delete":
                    {
                        Query = "Select IsDelete\r\n" +
                                    "                    From UserRoleRights URR \r\n\t" +
                                        "                    Inner Join DefaultForms DF On URR.FormId = DF.FormId\r\n" +
                                        "                    Where URR.UserRoleId = " + UserRoleId.ToString() + " And DF.FormHRef = '" + PageName + "' And DF.IsPage = " + IsPage;
                        break;
                    }

                case "Export":
                    {
                        Query = "Select IsExport\r\n" +
                                    "                    From UserRoleRights URR \r\n\t" +
                                        "                    Inner Join DefaultForms DF On URR.FormId = DF.FormId\r\n" +
                                        "                    Where URR.UserRoleId = " + UserRoleId.ToString() + " And DF.FormHRef = '" + PageName + "' And DF.IsPage = " + IsPage;
                        break;
                    }
            }
            try
            {
                // A missing or null value and any exception all give false; only 1 returns true.
                int iValue = Convert.ToInt32(BeanHelper.DBHelper.ExecuteScalar(Query));
                return (iValue == 1 ? true : false);
            }
            catch
            {
                return false;
            }
        }
    }
}
