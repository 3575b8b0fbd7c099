/*
 * Adds two companies through CompanyBean, each assigned to CompanyObject before InsertRecord is
 * called, prints what each insert returns, then lists the rows that SearchRecord gives for the
 * shared search text.
 */
using System;
using System.Data;
using QuickSMS.BusinessAccess;
using QuickSMS.Entities;

namespace QuickSMS.Example
{
    public static class Program
    {
        public static void Main()
        {
            // The HHmmss time suffix, e.g. 14:05:09 giving "Traders 140509", makes this run's
            // company names differ from those of runs made at other seconds.
            string search = "Traders " + DateTime.Now.ToString("HHmmss");

            BeanHelper.CompanyBean.CompanyObject = new Company { CompanyName = "Acme " + search, ContactPerson = "Ann", Town = "Nairobi" };
            Console.WriteLine("Added company " + BeanHelper.CompanyBean.InsertRecord());
            BeanHelper.CompanyBean.CompanyObject = new Company { CompanyName = "Baraka " + search, ContactPerson = "Ben", Town = "Mombasa" };
            Console.WriteLine("Added company " + BeanHelper.CompanyBean.InsertRecord());

            Console.WriteLine("Companies matching '" + search + "':");
            foreach (DataRow row in BeanHelper.CompanyBean.SearchRecord(search).Rows)
                Console.WriteLine("  " + row["CompanyId"] + "  " + row["CompanyName"] + "  (" + row["ContactPerson"] + ", " + row["Town"] + ")");
        }
    }
}
