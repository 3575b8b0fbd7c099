/*
 * Runs the GlobalFunctions page helpers inside an ASP.NET runtime in a separate application
 * domain, through a temporary site that is built once and shared by every test. WebHost.Get sends
 * one request through HttpRuntime and waits for it to finish. Request records the status and
 * headers as text lines. PageHandler turns the requested page name into a scripted run of session,
 * login, export or MAC helpers, and each test then checks the raw response text. SetPaging is
 * called directly, without the host.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using Xunit;
using static QuickSMS.BusinessAccess.GlobalFunctions;

namespace QuickSMS.BusinessAccess.Tests
{
    // GlobalFunctions' page helpers run inside Mono's ASP.NET runtime hosted in this process: PageHandler serves /X.test.
    public class AspNetTests
    {
        /// <summary>
        /// Lazy builds the site only on the first Host.Value. The bin folder gets copies of every
        /// DLL from the test output, so the new domain can load PageHandler, GlobalFunctions and
        /// what they use. The web.config maps any verb on any *.test path to PageHandler by full
        /// type name and assembly name.
        /// </summary>
        private static readonly Lazy<WebHost> Host = new Lazy<WebHost>(() =>
        {
            string site = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                File.Copy(dll, Path.Combine(site, "bin", Path.GetFileName(dll)));
            File.WriteAllText(Path.Combine(site, "web.config"), "<configuration><system.web><httpHandlers><add verb=\"*\" path=\"*.test\" type=\"" +
                typeof(PageHandler).FullName + ", " + typeof(PageHandler).Assembly.GetName().Name + "\"/></httpHandlers></system.web></configuration>");
            // CreateApplicationHost starts the site at virtual path "/" in a new application
            // domain and hands back a proxy to a WebHost made there. That proxy is why WebHost
            // derives from MarshalByRefObject.
            return (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", site);
        });

        public sealed class WebHost : MarshalByRefObject
        {
            /// <summary>
            /// Returns the status and header lines, then a newline, then the body, so the body
            /// always follows a blank line. The tests' EndsWith checks begin with "\n" to anchor on
            /// that break. cookie may be null for a request with no cookie.
            /// </summary>
            public string Get(string page, string cookie)
            {
                var writer = new StringWriter();
                var request = new Request(page, cookie, writer);
                // The wait on Done, which EndOfRequest sets, holds the reply until the runtime has
                // finished the response, so writer and Head are read complete.
                HttpRuntime.ProcessRequest(request);
                request.Done.WaitOne();
                return request.Head + "\n" + writer;
            }
        }

        /// <summary>
        /// The base gets the page and an empty query string. Each Send override appends one line
        /// ending in "\n" to Head; a known header is written under its standard name.
        /// </summary>
        private sealed class Request : SimpleWorkerRequest
        {
            private readonly string cookie;
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
            public string Head = "";

            public Request(string page, string cookie, TextWriter output) : base(page, "", output) { this.cookie = cookie; }

            public override void SendStatus(int statusCode, string statusDescription) { Head += statusCode + "\n"; }
            public override void SendKnownResponseHeader(int index, string value) { Head += GetKnownResponseHeaderName(index) + ": " + value + "\n"; }
            public override void SendUnknownResponseHeader(string name, string value) { Head += name + ": " + value + "\n"; }
            /// <summary>
            /// The given cookie text is answered as the Cookie request header; any other header
            /// comes from the base request.
            /// </summary>
            public override string GetKnownRequestHeader(int index) { return index == HeaderCookie ? cookie : base.GetKnownRequestHeader(index); }
            public override void EndOfRequest() { Done.Set(); }
        }

        /// <summary>
        /// IRequiresSessionState gives the helpers a session to use, and IsReusable false means one
        /// instance per request. The page name is the path's file name without extension, so
        /// /session.test selects "session". An unknown name writes an empty body.
        /// </summary>
        public sealed class PageHandler : IHttpHandler, IRequiresSessionState
        {
            public bool IsReusable { get { return false; } }

            public void ProcessRequest(HttpContext context)
            {
                switch (Path.GetFileNameWithoutExtension(context.Request.Path))
                {
                    // Writes three groups split by "|". With both keys set, the output is the
                    // stored value, True, True. After Loggedin is removed, it is an empty value,
                    // False, and True, because the front key remains. After RemoveAllSession, it
                    // is an empty value and False.
                    case "session":
                        ToSession("Loggedin", "ann");
                        ToSession("Loggedin_front", "ben");
                        context.Response.Write(FromSession("Loggedin") + LoginCheckReturn() + FrontLoginCheckReturn());
                        RemoveSession("Loggedin");
                        context.Response.Write("|" + FromSession("Loggedin") + LoginCheckReturn() + FrontLoginCheckReturn());
                        RemoveAllSession();
                        context.Response.Write("|" + FromSession("Loggedin_front") + FrontLoginCheckReturn());
                        break;
                    case "login":
                        // No session value is set, so the test expects a 302 to /login.aspx with
                        // clients.aspx as returnURL.
                        LoginCheck("clients.aspx");
                        break;
                    case "frontlogin":
                        // Loggedin is set but Loggedin_front is not, so only the front check
                        // should redirect. The test expects orders.aspx in Location and no
                        // clients.aspx anywhere.
                        ToSession("Loggedin", "ann");
                        LoginCheck("clients.aspx");
                        FrontLoginCheck("orders.aspx");
                        break;
                    case "export":
                        // One row of an anonymous type gives the columns Name and Mobile. The test
                        // looks for these as header cells followed by one data row.
                        var grid = new GridView { DataSource = new[] { new { Name = "Ann", Mobile = "0722000001" } } };
                        grid.DataBind();
                        Export("clients.xls", grid);
                        break;
                    case "mac":
                        // The test calls this page once with the VehicleMapping cookie and once
                        // without, to cover both sources of the answer.
                        context.Response.Write(GetMACAddress());
                        break;
                }
            }
        }

        [Fact]
        public void SessionValuesAndLoginChecks()
        {
            Assert.EndsWith("\nannTrueTrue|FalseTrue|False", Host.Value.Get("session.test", null));
            string response = Host.Value.Get("login.test", null);
            Assert.StartsWith("302\n", response);
            Assert.Contains("Location: /login.aspx?returnURL=clients.aspx\n", response);

            response = Host.Value.Get("frontlogin.test", null);
            Assert.Contains("Location: /login.aspx?returnURL=orders.aspx\n", response);
            Assert.DoesNotContain("clients.aspx", response);
        }

        [Fact]
        public void ExportSendsTheGridAsAnExcelDownload()
        {
            string response = Host.Value.Get("export.test", null);
            Assert.Contains("Content-Type: application/vnd.ms-excel", response);
            // The header name is matched in lower case, as SendUnknownResponseHeader writes it
            // unchanged.
            Assert.Contains("content-disposition: attachment; filename=clients.xls", response);
            Assert.Matches("<th[^>]*>Name</th>\\s*<th[^>]*>Mobile</th>\\s*</tr>\\s*<tr>\\s*<td>Ann</td>\\s*<td>0722000001</td>", response);
        }

        [Fact]
        public void MACAddressFromTheCookieElseTheFirstInterfaceUpAndIPAddressByPing()
        {
            Assert.EndsWith("\n00-11-22-33-44-55", Host.Value.Get("mac.test", "VehicleMapping=00-11-22-33-44-55"));
            // Without the cookie, the expected value is the physical address of the first
            // interface whose status is Up, in the order the system lists them.
            string firstUp = NetworkInterface.GetAllNetworkInterfaces().First(n => n.OperationalStatus == OperationalStatus.Up).GetPhysicalAddress().ToString();
            Assert.EndsWith("\n" + firstUp, Host.Value.Get("mac.test", null));
            Assert.True(System.Net.IPAddress.IsLoopback(GetIPAddress("localhost")));
        }

        [Fact]
        public void SetPagingAllowsPagesOfTen()
        {
            // SetPaging needs no request, so it runs outside the host; it takes the grid by ref.
            var grid = new GridView();
            SetPaging(ref grid);
            Assert.True(grid.AllowPaging);
            Assert.Equal(10, grid.PageSize);
        }
    }
}
