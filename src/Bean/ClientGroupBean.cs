/*
 * Persists client groups through usp_ClientGroup and queries them through text Exec statements,
 * using the same pattern as the other beans. Writes read ClientGroupObject, which must be set
 * first, while deletes and lookups take their keys as arguments. Name checks are split into an
 * insert form and an update form, and only the update form also sends the group's own id.
 */
using System;
using System.Collections;
using System.Data;
using DBManager = QuickSMS.BusinessAccess;

namespace QuickSMS.BusinessAccess.Bean
{
    public class ClientGroupBean : Interfaces.ICommonOperations, Interfaces.IClientGroup
    {

        #region Constructor

        public ClientGroupBean()
        {
        }
        #endregion

        #region Properties

        public Entities.ClientGroup ClientGroupObject { get; set; }

        #endregion

        #region Insert Update Delete

        public int InsertRecord()
        {
            Hashtable htabParams = new Hashtable();

            htabParams.Add("@ClientGroupId", "0");
            htabParams.Add("@CompanyId", ClientGroupObject.CompanyId);
            htabParams.Add("@ClientGroupName", ClientGroupObject.ClientGroupName);
            htabParams.Add("@IsActive", ClientGroupObject.IsActive);

            htabParams.Add("@Opr", "I");

            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_ClientGroup", htabParams, true);
            return Result;
        }

        public int UpdateRecord()
        {
            Hashtable htabParams = new Hashtable();
            // Unlike insert, the entity's real id is sent, so the 'U' call names an existing row.
            htabParams.Add("@ClientGroupId", ClientGroupObject.ClientGroupId);
            htabParams.Add("@CompanyId", ClientGroupObject.CompanyId);
            htabParams.Add("@ClientGroupName", ClientGroupObject.ClientGroupName);
            htabParams.Add("@IsActive", ClientGroupObject.IsActive);


            htabParams.Add("@Opr", "U");

            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_ClientGroup", htabParams, true);
            return Result;

        }


        public int DeleteRecord(long ID)
        {
            Hashtable htabParams = new Hashtable();

            htabParams.Add("@ClientGroupId", ID);
            htabParams.Add("@Opr", "D");


            int Result = BeanHelper.DBHelper.ExecuteStoredProcedure("usp_ClientGroup", htabParams, true);
            return Result;

        }

        public DataTable SearchRecord( string CompanyId, string searchstr)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_ClientGroup_Search @Search = '" + SqlValue.Text(searchstr) + "', @CompanyId = " + SqlValue.Quoted(CompanyId));
        }

        public DataRow GetRecord(long ClientGroupId)
        {
            return BeanHelper.DBHelper.GetDataRow("Exec usp_ClientGroup @Opr = 'G', @ClientGroupId = " + Convert.ToString(ClientGroupId));
        }

        public DataTable CheckNameForInsert(long CompanyId, string Name)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_ClientGroup_Select @Opr = 'CheckNameInsert', @ClientGroupName = '" + SqlValue.Text(Name) + "', @CompanyId = "+CompanyId);
        }

        public DataTable CheckNameForUpdate(long CompanyId, string Name, string ID)
        {
            return BeanHelper.DBHelper.FillTable("Exec usp_ClientGroup_Select @Opr = 'CheckNameUpdate', @ClientGroupName = '" + SqlValue.Text(Name) + "', @ClientGroupId = " + SqlValue.Quoted(ID) + ", @CompanyId = "+CompanyId);
        }
        #endregion
    }
}
