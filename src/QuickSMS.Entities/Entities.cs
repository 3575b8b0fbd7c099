/*
 * Twelve plain data classes, each made only of public auto-properties with no constructors,
 * methods or checks, carry one record apiece between callers and the data layer. Every class but
 * QuickSMSErrors has a long CompanyId, the same type as Company's own key, so records of other
 * kinds can name their company. A new instance starts with zero keys and numbers, null strings,
 * false flags and DateTime.MinValue dates, and nothing here fills or validates them.
 */
using System;

namespace QuickSMS.Entities
{
    public class Company
    {
        /// <summary>
        /// Stays 0 when a caller builds a Company without setting it, as the example program does
        /// before InsertRecord; the rows it prints are read by column names matching these
        /// properties.
        /// </summary>
        public long CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string ContactPerson { get; set; }
        public string Address { get; set; }
        public string Town { get; set; }
        public string POBox { get; set; }
        public string POBoxCode { get; set; }
        public string MobileNo { get; set; }
        public string ContactNo { get; set; }
        public string EmailId { get; set; }
        public string Description { get; set; }
    }

    public class UserRole
    {
        public long UserRoleId { get; set; }
        public long CompanyId { get; set; }
        public string UserRoleName { get; set; }
        public bool IsActive { get; set; }
    }

    public class UserMaster
    {
        public long UserId { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        /// <summary>
        /// UserRoleId and CompanyId are plain longs, not references to UserRole or Company objects,
        /// so keeping them consistent with existing records is left to whoever sets them.
        /// </summary>
        public long UserRoleId { get; set; }
        public long CompanyId { get; set; }
        public string EmailId { get; set; }
        public string ContactNo { get; set; }
        public string UserType { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// The two approver flags are independent bools, so a user may approve SMS schedules,
        /// e-mail schedules, both or neither; both start false.
        /// </summary>
        public bool SMSSchedulerApprover { get; set; }
        public bool EmailSchedulerApprover { get; set; }
    }

    public class SMSSettings
    {
        public long CompanyId { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        public string SenderId { get; set; }
    }

    public class EmailSettings
    {
        public long CompanyId { get; set; }
        public string SMTPUserName { get; set; }
        public string SMTPPassword { get; set; }
        public string SMTPServer { get; set; }
        /// <summary>
        /// SMTPPort starts at 0 and EnableSSL starts false, so both must be set explicitly.
        /// </summary>
        public int SMTPPort { get; set; }
        public bool EnableSSL { get; set; }
    }

    public class QuickSMSErrors
    {
        public long ErrorId { get; set; }
        public string FormName { get; set; }
        public string FunctionName { get; set; }
        public string FilePath { get; set; }
        /// <summary>
        /// ErrorDate stays DateTime.MinValue until a caller assigns it, and IsSent likewise starts
        /// false.
        /// </summary>
        public DateTime ErrorDate { get; set; }
        public bool IsSent { get; set; }
        public string ErrorMessage { get; set; }
        public string ErrorSource { get; set; }
        public string ErrorStack { get; set; }
        public string ErrorInnerEx { get; set; }
        public string ErrorData { get; set; }
    }

    public class ClientGroup
    {
        public long ClientGroupId { get; set; }
        public long CompanyId { get; set; }
        public string ClientGroupName { get; set; }
        public bool IsActive { get; set; }
    }

    public class Client
    {
        public long ClientId { get; set; }
        public long CompanyId { get; set; }
        public string MobileNo { get; set; }
        public string AlternateNo { get; set; }
        public string Organization { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string EmailId { get; set; }
        /// <summary>
        /// BirthDate is a non-nullable DateTime, so an unknown birth date cannot be null here and
        /// shows as DateTime.MinValue unless set.
        /// </summary>
        public DateTime BirthDate { get; set; }
        public string Gender { get; set; }
        public string Address { get; set; }
        public string Town { get; set; }
        public string POBox { get; set; }
        public string POBoxCode { get; set; }
        public string IdentificationType { get; set; }
        public string IdentificationTypeOther { get; set; }
        public string IdentificationCardNo { get; set; }
        public string Occupation { get; set; }
        public string OccupationType { get; set; }
        public string NextOfKin { get; set; }
        public string Relation { get; set; }
        public string ContactNo { get; set; }
        public string Venue { get; set; }
        public string PicName { get; set; }
        public string ReferenceBy { get; set; }
        public string Description { get; set; }
    }

    public class SMSCredit
    {
        public long SMSCreditId { get; set; }
        public string CreditNoteNo { get; set; }
        public DateTime TransactionDate { get; set; }
        public long CompanyId { get; set; }
        /// <summary>
        /// Quantity is an int while RatePerSMS and TaxPercent are decimal, so amounts worked from
        /// them in decimal keep exact base-ten fractions; nothing here computes such an amount.
        /// </summary>
        public int Quantity { get; set; }
        public decimal RatePerSMS { get; set; }
        public decimal TaxPercent { get; set; }
        public string Description { get; set; }
    }

    public class SMSScheduler
    {
        public long SMSSchedulerId { get; set; }
        public long CompanyId { get; set; }
        public string ProfileName { get; set; }
        public string SMSMessage { get; set; }
        public string SMSType { get; set; }
        public DateTime SchedulerStartDate { get; set; }
        public string RecurrenceRule { get; set; }
        public string RecurrenceProperty { get; set; }
        /// <summary>
        /// SecondDiff is a plain int and RecurrenceRule and RecurrenceProperty are free strings;
        /// this class neither parses nor checks them, and IsApproved starts false.
        /// </summary>
        public int SecondDiff { get; set; }
        public bool IsApproved { get; set; }
    }

    /// <summary>
    /// Repeats SMSScheduler's scheduling fields with EmailSubject added, so a change to one class's
    /// scheduling fields needs the same change in the other to keep them alike.
    /// </summary>
    public class EmailScheduler
    {
        public long EmailSchedulerId { get; set; }
        public long CompanyId { get; set; }
        public string ProfileName { get; set; }
        public string EmailSubject { get; set; }
        public string EmailMessage { get; set; }
        public string EmailType { get; set; }
        public DateTime SchedulerStartDate { get; set; }
        public string RecurrenceRule { get; set; }
        public string RecurrenceProperty { get; set; }
        public int SecondDiff { get; set; }
        public bool IsApproved { get; set; }
    }

    public class CourierSheet
    {
        public long CourierSheetId { get; set; }
        public long CompanyId { get; set; }
        public string Name { get; set; }
        public string DocketNo { get; set; }
        public DateTime DocketDate { get; set; }
        public string Status { get; set; }
        public string ContactNumber { get; set; }
        public string product { get; set; }
        public string Gender { get; set; }
        public string Response { get; set; }
        public string SendBy { get; set; }
        public string ReceivedBy { get; set; }
        public string ReceivedNumber { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// The three relative name and number pairs are separate numbered properties rather than a
        /// collection, so a fourth relative would need new properties.
        /// </summary>
        public string Relative1 { get; set; }
        public string RelativeNumber1 { get; set; }
        public string Relative2 { get; set; }
        public string RelativeNumber2 { get; set; }
        public string Relative3 { get; set; }
        public string RelativeNumber3 { get; set; }
    }
}
