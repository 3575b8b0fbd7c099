namespace QuickSMS.Interfaces
{
    /// <summary>
    /// Insert, update and delete of one record kind; each returns what the stored procedure answers.
    /// </summary>
    public interface ICommonOperations
    {
        int InsertRecord();
        int UpdateRecord();
        int DeleteRecord(long ID);
    }

    public interface ICompany { }
    public interface IUserRole { }
    public interface IUserMaster { }
    public interface IClientGroup { }
    public interface IClient { }
    public interface ISMSCredit { }
    public interface ISMSScheduler { }
    public interface IEmailScheduler { }
    public interface ICourierSheet { }
    public interface IQuickSMSErrors { }
}
