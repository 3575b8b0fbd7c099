/*
 * Doubles single quotes so text can sit inside a SQL literal; Quoted also adds the enclosing
 * quotes.
 */
namespace QuickSMS.BusinessAccess.Bean
{
    internal static class SqlValue
    {
        public static string Text(string value)
        {
            // O'Neil becomes O''Neil, and null passes through unchanged.
            return value == null ? value : value.Replace("'", "''");
        }

        public static string Quoted(string value)
        {
            return "'" + Text(value) + "'";
        }
    }
}
