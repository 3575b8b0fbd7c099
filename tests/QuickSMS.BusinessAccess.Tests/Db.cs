using System;
using System.Data;
using System.Linq;
using QuickSMS.Entities;

namespace QuickSMS.BusinessAccess.Tests
{
    // Shared steps of the database tests, which run against the database that App.config names.
    internal static class Db
    {
        /// <summary>
        /// Ten hex characters of a new Guid keep names from clashing across runs on a shared
        /// database.
        /// </summary>
        public static string Unique(string prefix)
        {
            return prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public static long NewCompany()
        {
            BeanHelper.CompanyBean.CompanyObject = new Company { CompanyName = Unique("Company") };
            return BeanHelper.CompanyBean.InsertRecord();
        }

        public static string[] Column(DataTable table, string column)
        {
            // Convert.ToString turns DBNull into "", so missing values compare as empty strings.
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])).ToArray();
        }

        // Plain SQL for what no bean writes, such as role rights and schedule logs.
        public static object Sql(string sql)
        {
            return BeanHelper.DBHelper.ExecuteScalar(sql);
        }
    }
}
