using System;
using QuickSMS.BusinessAccess;
using Xunit;

namespace QuickSMS.BusinessAccess.Tests
{
    public class GlobalFunctionsTests
    {
        [Fact]
        public void EncryptAndDecryptRoundTrip()
        {
            string code = GlobalFunctions.Encrypt("secret pass");
            Assert.Equal("c2VjcmV0IHBhc3M=", code);
            Assert.Equal("secret pass", GlobalFunctions.Decrypt(code));
        }

        [Fact]
        public void DecryptOfTextThatIsNotBase64ReturnsTheErrorMessage()
        {
            string message = GlobalFunctions.Decrypt("not base64!");
            Assert.NotEqual("not base64!", message);
            Assert.Contains("Base-64", message, StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void AddQuotaDoublesQuotesAndRemoveQuotaUndoesIt()
        {
            Assert.Equal("O''Brien", GlobalFunctions.AddQuota(" O'Brien "));
            Assert.Equal("O'Brien", GlobalFunctions.RemoveQuota("O''Brien "));
        }

        [Fact]
        public void GetFileNameFromURLReturnsTheLastSegment()
        {
            Assert.Equal("report.pdf", GlobalFunctions.GetFileNameFromURL("http://example.com/files/report.pdf"));
        }

        [Fact]
        public void GetDateReadsDayMonthYear()
        {
            Assert.Equal(new DateTime(2026, 3, 7), GlobalFunctions.GetDate("07/03/2026"));
        }

        [Fact]
        public void GetDateTimeFormatsWithMonthName()
        {
            Assert.Equal("07-Mar-2026 14:05", GlobalFunctions.GetDate_Time("2026-03-07 14:05:59"));
        }

        [Fact]
        public void GetCurrentDateIsNowToTheMinute()
        {
            DateTime before = DateTime.Now;
            DateTime current = GlobalFunctions.GetCurrentDate();
            Assert.Equal(0, current.Second);
            Assert.InRange(current, before.AddMinutes(-1), DateTime.Now);
        }
    }
}
