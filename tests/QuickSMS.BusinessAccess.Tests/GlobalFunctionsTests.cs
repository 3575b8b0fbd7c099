/*
 * Checks the static helpers of GlobalFunctions on fixed inputs: encoding, quote handling, file
 * names from URLs and date reading and formatting.
 */
using System;
using System.Globalization;
using System.Threading;
using Xunit;
using static QuickSMS.BusinessAccess.GlobalFunctions;

namespace QuickSMS.BusinessAccess.Tests
{
    public class GlobalFunctionsTests
    {
        [Fact]
        public void EncryptAndDecryptRoundTripAndBadCodeGivesTheErrorMessage()
        {
            string code = Encrypt("secret pass");
            // The expected code is fixed, so Encrypt gives the same output for the same text;
            // input that is not Base-64 makes Decrypt return an error message instead of throwing.
            Assert.Equal("c2VjcmV0IHBhc3M=", code);
            Assert.Equal("secret pass", Decrypt(code));
            Assert.Contains("Base-64", Decrypt("not base64!"), StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void QuotesAreDoubledAndUndoneAndFileNameIsTakenFromTheURL()
        {
            // AddQuota trims the spaces and doubles the quote, and RemoveQuota undoes both.
            Assert.Equal("O''Brien", AddQuota(" O'Brien "));
            Assert.Equal("O'Brien", RemoveQuota("O''Brien "));
            Assert.Equal("report.pdf", GetFileNameFromURL("http://example.com/files/report.pdf"));
        }

        [Fact]
        public void DatesAreReadAndFormatted()
        {
            // The day comes first, so "07/03/2026" is 7 March.
            Assert.Equal(new DateTime(2026, 3, 7), GetDate("07/03/2026"));
            Assert.Equal("07-Mar-2026 14:05", GetDate_Time("2026-03-07 14:05:59"));

            DateTime before = DateTime.Now;
            // Read the same under a day-first culture.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            DateTime current = GetCurrentDate();
            Thread.CurrentThread.CurrentCulture = culture;
            // GetCurrentDate drops the seconds, so it can be up to a minute earlier than the
            // DateTime.Now read before it.
            Assert.Equal(0, current.Second);
            Assert.InRange(current, before.AddMinutes(-1), DateTime.Now);
        }
    }
}
