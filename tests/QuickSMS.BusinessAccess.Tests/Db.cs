using System;
using QuickSMS.Entities;

namespace QuickSMS.BusinessAccess.Tests
{
    /// <summary>
    /// Shared steps of the database tests, which run against the database that App.config names.
    /// </summary>
    internal static class Db
    {
        public static string Unique(string prefix)
        {
            return prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public static long NewCompany()
        {
            BeanHelper.CompanyBean.CompanyObject = new Company { CompanyName = Unique("Company") };
            return BeanHelper.CompanyBean.InsertRecord();
        }

        /// <summary>Plain SQL for what no bean writes, such as role rights and schedule logs.</summary>
        public static object Sql(string sql)
        {
            return BeanHelper.DBHelper.ExecuteScalar(sql);
        }
    }
}
