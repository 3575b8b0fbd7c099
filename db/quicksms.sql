-- QuickSMS database for PostgreSQL: the tables and the usp_* functions that the beans call.
-- Loading it drops and re-creates everything. Opr codes: 'I' insert, 'U' update, 'D' delete,
-- 'G' get one; each of these answers the row it touched, so a bean's InsertRecord gets the new id.
-- _Search filters a company's rows on @Search; 'CheckName...' answers the rows that clash;
-- 'GD' gives id and name for a drop-down.

DROP SCHEMA IF EXISTS public CASCADE;
CREATE SCHEMA public;

-- Companies ------------------------------------------------------------------------------------

CREATE TABLE Company (
    CompanyId bigserial PRIMARY KEY, CompanyName text, ContactPerson text, Address text, Town text,
    POBox text, POBoxCode text, MobileNo text, ContactNo text, EmailId text, Description text);

CREATE FUNCTION usp_Company(CompanyId bigint = NULL, CompanyName text = NULL, ContactPerson text = NULL,
    Address text = NULL, Town text = NULL, POBox text = NULL, POBoxCode text = NULL, MobileNo text = NULL,
    ContactNo text = NULL, EmailId text = NULL, Description text = NULL, Opr text = NULL)
RETURNS SETOF Company LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF Opr = 'I' THEN
        RETURN QUERY INSERT INTO Company (CompanyName, ContactPerson, Address, Town, POBox, POBoxCode, MobileNo, ContactNo, EmailId, Description)
            VALUES (CompanyName, ContactPerson, Address, Town, POBox, POBoxCode, MobileNo, ContactNo, EmailId, Description) RETURNING *;
    ELSIF Opr = 'U' THEN
        RETURN QUERY UPDATE Company c SET (CompanyName, ContactPerson, Address, Town, POBox, POBoxCode, MobileNo, ContactNo, EmailId, Description)
            = (CompanyName, ContactPerson, Address, Town, POBox, POBoxCode, MobileNo, ContactNo, EmailId, Description)
            WHERE c.CompanyId = CompanyId RETURNING c.*;
    ELSIF Opr = 'D' THEN
        RETURN QUERY DELETE FROM Company c WHERE c.CompanyId = CompanyId RETURNING c.*;
    ELSIF Opr = 'G' THEN
        RETURN QUERY SELECT * FROM Company c WHERE c.CompanyId = CompanyId;
    END IF;
END $$;

CREATE FUNCTION usp_Company_Search(Search text = '') RETURNS SETOF Company LANGUAGE sql AS $$
    SELECT * FROM Company c
    WHERE concat_ws(' ', c.CompanyName, c.ContactPerson, c.Town, c.MobileNo, c.ContactNo, c.EmailId) ILIKE '%' || $1 || '%'
    ORDER BY c.CompanyName $$;

CREATE FUNCTION usp_Company_Select(Opr text = NULL, CompanyName text = NULL, CompanyId bigint = 0)
RETURNS SETOF Company LANGUAGE sql AS $$
    SELECT * FROM Company c WHERE $1 = 'CheckName' AND lower(c.CompanyName) = lower($2) AND c.CompanyId <> $3 $$;

-- User roles and their rights ------------------------------------------------------------------

CREATE TABLE UserRole (UserRoleId bigserial PRIMARY KEY, CompanyId bigint, UserRoleName text, IsActive boolean);

CREATE FUNCTION usp_UserRole(UserRoleId bigint = NULL, CompanyId bigint = NULL, UserRoleName text = NULL,
    IsActive boolean = NULL, Opr text = NULL)
RETURNS SETOF UserRole LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF Opr = 'I' THEN
        RETURN QUERY INSERT INTO UserRole (CompanyId, UserRoleName, IsActive) VALUES (CompanyId, UserRoleName, IsActive) RETURNING *;
    ELSIF Opr = 'U' THEN
        RETURN QUERY UPDATE UserRole r SET (CompanyId, UserRoleName, IsActive) = (CompanyId, UserRoleName, IsActive)
            WHERE r.UserRoleId = UserRoleId RETURNING r.*;
    ELSIF Opr = 'D' THEN
        RETURN QUERY DELETE FROM UserRole r WHERE r.UserRoleId = UserRoleId RETURNING r.*;
    ELSIF Opr = 'G' THEN
        RETURN QUERY SELECT * FROM UserRole r WHERE r.UserRoleId = UserRoleId;
    END IF;
END $$;

CREATE FUNCTION usp_UserRole_Search(CompanyId bigint = NULL, Search text = '') RETURNS SETOF UserRole LANGUAGE sql AS $$
    SELECT * FROM UserRole r WHERE r.CompanyId = $1 AND r.UserRoleName ILIKE '%' || $2 || '%' ORDER BY r.UserRoleName $$;

CREATE FUNCTION usp_UserRole_Select(Opr text = NULL, UserRoleName text = NULL, UserRoleId bigint = 0)
RETURNS SETOF UserRole LANGUAGE sql AS $$
    SELECT * FROM UserRole r WHERE $1 IN ('CheckNameInsert', 'CheckNameUpdate') AND lower(r.UserRoleName) = lower($2) AND r.UserRoleId <> $3 $$;

-- The pages and parts of pages (IsPage 1 or 0) whose rights a role has; GlobalFunctions.GetUserRight reads them.
CREATE TABLE DefaultForms (FormId serial PRIMARY KEY, FormName text, FormHRef text, IsPage integer DEFAULT 1);

CREATE TABLE UserRoleRights (
    UserRoleRightsId bigserial PRIMARY KEY, UserRoleId bigint, FormId integer REFERENCES DefaultForms,
    IsView boolean DEFAULT false, IsSave boolean DEFAULT false, IsUpdate boolean DEFAULT false,
    IsDelete boolean DEFAULT false, IsExport boolean DEFAULT false);

-- Users and login ------------------------------------------------------------------------------

-- UserType 'Admin' is an administrator of QuickSMS; any other type is a company's user.
CREATE TABLE UserMaster (
    UserId bigserial PRIMARY KEY, UserName text, UserPassword text, UserRoleId bigint, CompanyId bigint,
    EmailId text, ContactNo text, UserType text, IsActive boolean, SMSSchedulerApprover boolean, EmailSchedulerApprover boolean);

CREATE FUNCTION usp_UserMaster(UserId bigint = NULL, UserName text = NULL, UserPassword text = NULL, UserRoleId bigint = NULL,
    CompanyId bigint = NULL, EmailId text = NULL, ContactNo text = NULL, UserType text = NULL, IsActive boolean = NULL,
    SMSSchedulerApprover boolean = NULL, EmailSchedulerApprover boolean = NULL, Opr text = NULL)
RETURNS SETOF UserMaster LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF Opr = 'I' THEN
        RETURN QUERY INSERT INTO UserMaster (UserName, UserPassword, UserRoleId, CompanyId, EmailId, ContactNo, UserType, IsActive, SMSSchedulerApprover, EmailSchedulerApprover)
            VALUES (UserName, UserPassword, UserRoleId, CompanyId, EmailId, ContactNo, UserType, IsActive, SMSSchedulerApprover, EmailSchedulerApprover) RETURNING *;
    ELSIF Opr = 'U' THEN
        RETURN QUERY UPDATE UserMaster u SET (UserName, UserPassword, UserRoleId, CompanyId, EmailId, ContactNo, UserType, IsActive, SMSSchedulerApprover, EmailSchedulerApprover)
            = (UserName, UserPassword, UserRoleId, CompanyId, EmailId, ContactNo, UserType, IsActive, SMSSchedulerApprover, EmailSchedulerApprover)
            WHERE u.UserId = UserId RETURNING u.*;
    ELSIF Opr = 'D' THEN
        RETURN QUERY DELETE FROM UserMaster u WHERE u.UserId = UserId RETURNING u.*;
    ELSIF Opr = 'G' THEN
        RETURN QUERY SELECT * FROM UserMaster u WHERE u.UserId = UserId;
    END IF;
END $$;

CREATE FUNCTION usp_UserMaster_Search(CompanyId bigint = NULL, Search text = '') RETURNS SETOF UserMaster LANGUAGE sql AS $$
    SELECT * FROM UserMaster u
    WHERE u.CompanyId = $1 AND concat_ws(' ', u.UserName, u.EmailId, u.ContactNo, u.UserType) ILIKE '%' || $2 || '%'
    ORDER BY u.UserName $$;

-- 'CheckNameInsert' / 'CheckNameUpdate': the other users of that name. 'CheckAdmin' / 'CheckUser': the active
-- administrator / company user with that name and password. 'I': any user with that name and password, whose
-- id (first column) UserMasterBean.IsUserExist reads; no row gives 0.
CREATE FUNCTION usp_UserMaster_Select(Opr text = NULL, UserName text = NULL, UserPassword text = NULL, UserId bigint = 0)
RETURNS SETOF UserMaster LANGUAGE sql AS $$
    SELECT * FROM UserMaster u
    WHERE lower(u.UserName) = lower($2) AND CASE $1
        WHEN 'CheckNameInsert' THEN true
        WHEN 'CheckNameUpdate' THEN u.UserId <> $4
        WHEN 'CheckAdmin' THEN u.UserPassword = $3 AND u.IsActive AND u.UserType = 'Admin'
        WHEN 'CheckUser' THEN u.UserPassword = $3 AND u.IsActive AND u.UserType IS DISTINCT FROM 'Admin'
        WHEN 'I' THEN u.UserPassword = $3
        ELSE false END $$;

-- SMS and e-mail settings: one row a company; usp_* writes it anew -------------------------------

CREATE TABLE SMSSettings (
    ID bigserial PRIMARY KEY, CompanyId bigint UNIQUE, UserName text, UserPassword text, SenderId text, TotalSMS integer DEFAULT 0);

CREATE FUNCTION usp_SMSSettings(CompanyId bigint = NULL, UserName text = NULL, UserPassword text = NULL, SenderId text = NULL)
RETURNS SETOF SMSSettings LANGUAGE sql AS $$
    INSERT INTO SMSSettings AS s (CompanyId, UserName, UserPassword, SenderId) VALUES ($1, $2, $3, $4)
    ON CONFLICT (CompanyId) DO UPDATE SET (UserName, UserPassword, SenderId) = ($2, $3, $4) RETURNING s.* $$;

CREATE TABLE EmailSettings (
    ID bigserial PRIMARY KEY, CompanyId bigint UNIQUE, SMTPUserName text, SMTPPassword text, SMTPServer text,
    SMTPPort integer, EnableSSL boolean);

CREATE FUNCTION usp_EmailSettings(CompanyId bigint = NULL, SMTPUserName text = NULL, SMTPPassword text = NULL,
    SMTPServer text = NULL, SMTPPort integer = NULL, EnableSSL boolean = NULL)
RETURNS SETOF EmailSettings LANGUAGE sql AS $$
    INSERT INTO EmailSettings AS e (CompanyId, SMTPUserName, SMTPPassword, SMTPServer, SMTPPort, EnableSSL) VALUES ($1, $2, $3, $4, $5, $6)
    ON CONFLICT (CompanyId) DO UPDATE SET (SMTPUserName, SMTPPassword, SMTPServer, SMTPPort, EnableSSL) = ($2, $3, $4, $5, $6) RETURNING e.* $$;

-- Error log ------------------------------------------------------------------------------------

CREATE TABLE prjErrors (
    ErrorId bigserial PRIMARY KEY, FormName text, FunctionName text, FilePath text, ErrorDate timestamp, IsSent boolean,
    ErrorMessage text, ErrorSource text, ErrorStack text, ErrorInnerEx text, ErrorData text);

-- @OpType 'I' logs an error and answers its id; 'EC' answers 1 when that ErrorStack is logged already, else 0.
CREATE FUNCTION usp_prjErrors(ErrorId bigint = NULL, FormName text = NULL, FunctionName text = NULL, FilePath text = NULL,
    ErrorDate timestamp = NULL, IsSent boolean = NULL, ErrorMessage text = NULL, ErrorSource text = NULL,
    ErrorStack text = NULL, ErrorInnerEx text = NULL, ErrorData text = NULL, OpType text = NULL)
RETURNS bigint LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF OpType = 'I' THEN
        INSERT INTO prjErrors AS e (FormName, FunctionName, FilePath, ErrorDate, IsSent, ErrorMessage, ErrorSource, ErrorStack, ErrorInnerEx, ErrorData)
            VALUES (FormName, FunctionName, FilePath, ErrorDate, IsSent, ErrorMessage, ErrorSource, ErrorStack, ErrorInnerEx, ErrorData)
            RETURNING e.ErrorId INTO ErrorId;
        RETURN ErrorId;
    ELSIF OpType = 'EC' THEN
        RETURN CASE WHEN EXISTS (SELECT 1 FROM prjErrors e WHERE e.ErrorStack = ErrorStack) THEN 1 ELSE 0 END;
    END IF;
    RETURN 0;
END $$;

-- Client groups --------------------------------------------------------------------------------

CREATE TABLE ClientGroup (ClientGroupId bigserial PRIMARY KEY, CompanyId bigint, ClientGroupName text, IsActive boolean);

CREATE FUNCTION usp_ClientGroup(ClientGroupId bigint = NULL, CompanyId bigint = NULL, ClientGroupName text = NULL,
    IsActive boolean = NULL, Opr text = NULL)
RETURNS SETOF ClientGroup LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF Opr = 'I' THEN
        RETURN QUERY INSERT INTO ClientGroup (CompanyId, ClientGroupName, IsActive) VALUES (CompanyId, ClientGroupName, IsActive) RETURNING *;
    ELSIF Opr = 'U' THEN
        RETURN QUERY UPDATE ClientGroup g SET (CompanyId, ClientGroupName, IsActive) = (CompanyId, ClientGroupName, IsActive)
            WHERE g.ClientGroupId = ClientGroupId RETURNING g.*;
    ELSIF Opr = 'D' THEN
        RETURN QUERY DELETE FROM ClientGroup g WHERE g.ClientGroupId = ClientGroupId RETURNING g.*;
    ELSIF Opr = 'G' THEN
        RETURN QUERY SELECT * FROM ClientGroup g WHERE g.ClientGroupId = ClientGroupId;
    END IF;
END $$;

CREATE FUNCTION usp_ClientGroup_Search(Search text = '', CompanyId bigint = NULL) RETURNS SETOF ClientGroup LANGUAGE sql AS $$
    SELECT * FROM ClientGroup g WHERE g.CompanyId = $2 AND g.ClientGroupName ILIKE '%' || $1 || '%' ORDER BY g.ClientGroupName $$;

CREATE FUNCTION usp_ClientGroup_Select(Opr text = NULL, ClientGroupName text = NULL, ClientGroupId bigint = 0, CompanyId bigint = NULL)
RETURNS SETOF ClientGroup LANGUAGE sql AS $$
    SELECT * FROM ClientGroup g
    WHERE $1 IN ('CheckNameInsert', 'CheckNameUpdate') AND g.CompanyId = $4 AND lower(g.ClientGroupName) = lower($2) AND g.ClientGroupId <> $3 $$;

-- Clients --------------------------------------------------------------------------------------

-- ClientGroupId is the group a client belongs to, if any (no bean writes it).
CREATE TABLE Client (
    ClientId bigserial PRIMARY KEY, CompanyId bigint, ClientGroupId bigint REFERENCES ClientGroup ON DELETE SET NULL,
    MobileNo text, AlternateNo text, Organization text, FirstName text, MiddleName text, LastName text, EmailId text,
    BirthDate timestamp, Gender text, Address text, Town text, POBox text, POBoxCode text, IdentificationType text,
    IdentificationTypeOther text, IdentificationCardNo text, Occupation text, OccupationType text, NextOfKin text,
    Relation text, ContactNo text, Venue text, PicName text, ReferenceBy text, Description text);

-- A client with the full name and group name that lists and checks show.
CREATE VIEW ClientData AS
    SELECT c.*, concat_ws(' ', c.FirstName, nullif(c.MiddleName, ''), c.LastName) AS ClientName, g.ClientGroupName
    FROM Client c LEFT JOIN ClientGroup g ON g.ClientGroupId = c.ClientGroupId;

CREATE FUNCTION usp_Client(ClientId bigint = NULL, CompanyId bigint = NULL, MobileNo text = NULL, AlternateNo text = NULL,
    Organization text = NULL, FirstName text = NULL, MiddleName text = NULL, LastName text = NULL, EmailId text = NULL,
    BirthDate timestamp = NULL, Gender text = NULL, Address text = NULL, Town text = NULL, POBox text = NULL,
    POBoxCode text = NULL, IdentificationType text = NULL, IdentificationTypeOther text = NULL, IdentificationCardNo text = NULL,
    Occupation text = NULL, OccupationType text = NULL, NextOfKin text = NULL, Relation text = NULL, ContactNo text = NULL,
    Venue text = NULL, PicName text = NULL, ReferenceBy text = NULL, Description text = NULL, Opr text = NULL)
RETURNS SETOF Client LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF Opr = 'I' THEN
        RETURN QUERY INSERT INTO Client (CompanyId, MobileNo, AlternateNo, Organization, FirstName, MiddleName, LastName, EmailId,
            BirthDate, Gender, Address, Town, POBox, POBoxCode, IdentificationType, IdentificationTypeOther, IdentificationCardNo,
            Occupation, OccupationType, NextOfKin, Relation, ContactNo, Venue, PicName, ReferenceBy, Description)
        VALUES (CompanyId, MobileNo, AlternateNo, Organization, FirstName, MiddleName, LastName, EmailId,
            BirthDate, Gender, Address, Town, POBox, POBoxCode, IdentificationType, IdentificationTypeOther, IdentificationCardNo,
            Occupation, OccupationType, NextOfKin, Relation, ContactNo, Venue, PicName, ReferenceBy, Description) RETURNING *;
    ELSIF Opr = 'U' THEN
        RETURN QUERY UPDATE Client c SET (CompanyId, MobileNo, AlternateNo, Organization, FirstName, MiddleName, LastName, EmailId,
            BirthDate, Gender, Address, Town, POBox, POBoxCode, IdentificationType, IdentificationTypeOther, IdentificationCardNo,
            Occupation, OccupationType, NextOfKin, Relation, ContactNo, Venue, PicName, ReferenceBy, Description)
        = (CompanyId, MobileNo, AlternateNo, Organization, FirstName, MiddleName, LastName, EmailId,
            BirthDate, Gender, Address, Town, POBox, POBoxCode, IdentificationType, IdentificationTypeOther, IdentificationCardNo,
            Occupation, OccupationType, NextOfKin, Relation, ContactNo, Venue, PicName, ReferenceBy, Description)
        WHERE c.ClientId = ClientId RETURNING c.*;
    ELSIF Opr = 'D' THEN
        RETURN QUERY DELETE FROM Client c WHERE c.ClientId = ClientId RETURNING c.*;
    ELSIF Opr = 'G' THEN
        RETURN QUERY SELECT * FROM Client c WHERE c.ClientId = ClientId;
    END IF;
END $$;

CREATE FUNCTION usp_Client_Search(CompanyId bigint = NULL, Search text = '') RETURNS SETOF ClientData LANGUAGE sql AS $$
    SELECT * FROM ClientData c
    WHERE c.CompanyId = $1 AND concat_ws(' ', c.ClientName, c.Organization, c.MobileNo, c.EmailId, c.Town) ILIKE '%' || $2 || '%'
    ORDER BY c.ClientName, c.ClientId $$;

-- Rows @StartIndex to @EndIndex (from 1) of what usp_Client_Search finds.
CREATE FUNCTION usp_Client_Search_Paging(CompanyId bigint = NULL, Search text = '', StartIndex integer = 1, EndIndex integer = 10)
RETURNS SETOF ClientData LANGUAGE sql AS $$
    SELECT * FROM usp_Client_Search($1, $2) c ORDER BY c.ClientName, c.ClientId OFFSET greatest($3 - 1, 0) LIMIT greatest($4 - greatest($3, 1) + 1, 0) $$;

-- The client data pages: as usp_Client_Search_Paging, the search also matching the group name.
CREATE FUNCTION usp_ClientData_Search_Paging(CompanyId bigint = NULL, Search text = '', StartIndex integer = 1, EndIndex integer = 10)
RETURNS SETOF ClientData LANGUAGE sql AS $$
    SELECT * FROM ClientData c
    WHERE c.CompanyId = $1 AND concat_ws(' ', c.ClientName, c.Organization, c.MobileNo, c.EmailId, c.Town, c.ClientGroupName) ILIKE '%' || $2 || '%'
    ORDER BY c.ClientName, c.ClientId OFFSET greatest($3 - 1, 0) LIMIT greatest($4 - greatest($3, 1) + 1, 0) $$;

-- 'CheckName' / 'CheckMobile' / 'CheckEmail': the company's other clients (not @ClientId) with that full name, mobile
-- or e-mail id, given in @ClientName. 'GD': the company's clients (ClientId, ClientName) for a drop-down.
CREATE FUNCTION usp_Client_Select(Opr text = NULL, ClientName text = NULL, ClientId bigint = 0, CompanyId bigint = NULL)
RETURNS SETOF ClientData LANGUAGE sql AS $$
    SELECT * FROM ClientData c
    WHERE c.CompanyId = $4 AND CASE $1
        WHEN 'CheckName' THEN lower(c.ClientName) = lower($2) AND c.ClientId <> $3
        WHEN 'CheckMobile' THEN c.MobileNo = $2 AND c.ClientId <> $3
        WHEN 'CheckEmail' THEN lower(c.EmailId) = lower($2) AND c.ClientId <> $3
        WHEN 'GD' THEN true
        ELSE false END
    ORDER BY c.ClientName $$;

-- Recipients: the company's clients that @SearchBy matches (name, organization, mobile or e-mail id) and whose group
-- @GroupSearchBy matches (its name); an empty value matches every client. Only clients with a mobile / e-mail id.
CREATE FUNCTION usp_ClientMobileSearch(CompanyId bigint = NULL, SearchBy text = '', GroupSearchBy text = '')
RETURNS SETOF ClientData LANGUAGE sql AS $$
    SELECT * FROM ClientData c
    WHERE c.CompanyId = $1 AND coalesce(c.MobileNo, '') <> ''
      AND concat_ws(' ', c.ClientName, c.Organization, c.MobileNo, c.EmailId) ILIKE '%' || $2 || '%'
      AND ($3 = '' OR c.ClientGroupName ILIKE '%' || $3 || '%')
    ORDER BY c.ClientName $$;

CREATE FUNCTION usp_ClientEmailIdSearch(CompanyId bigint = NULL, SearchBy text = '', GroupSearchBy text = '')
RETURNS SETOF ClientData LANGUAGE sql AS $$
    SELECT * FROM ClientData c
    WHERE c.CompanyId = $1 AND coalesce(c.EmailId, '') <> ''
      AND concat_ws(' ', c.ClientName, c.Organization, c.MobileNo, c.EmailId) ILIKE '%' || $2 || '%'
      AND ($3 = '' OR c.ClientGroupName ILIKE '%' || $3 || '%')
    ORDER BY c.ClientName $$;

-- SMS credit -----------------------------------------------------------------------------------

CREATE TABLE SMSCredit (
    SMSCreditId bigserial PRIMARY KEY, CreditNoteNo text, TransactionDate timestamp, CompanyId bigint, Quantity integer,
    RatePerSMS numeric(18, 4), TaxPercent numeric(18, 4), Description text);

CREATE FUNCTION usp_SMSCredit(SMSCreditId bigint = NULL, CreditNoteNo text = NULL, TransactionDate timestamp = NULL,
    CompanyId bigint = NULL, Quantity integer = NULL, RatePerSMS numeric = NULL, TaxPercent numeric = NULL,
    Description text = NULL, Opr text = NULL)
RETURNS SETOF SMSCredit LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF Opr = 'I' THEN
        RETURN QUERY INSERT INTO SMSCredit (CreditNoteNo, TransactionDate, CompanyId, Quantity, RatePerSMS, TaxPercent, Description)
            VALUES (CreditNoteNo, TransactionDate, CompanyId, Quantity, RatePerSMS, TaxPercent, Description) RETURNING *;
    ELSIF Opr = 'U' THEN
        RETURN QUERY UPDATE SMSCredit s SET (CreditNoteNo, TransactionDate, CompanyId, Quantity, RatePerSMS, TaxPercent, Description)
            = (CreditNoteNo, TransactionDate, CompanyId, Quantity, RatePerSMS, TaxPercent, Description)
            WHERE s.SMSCreditId = SMSCreditId RETURNING s.*;
    ELSIF Opr = 'D' THEN
        RETURN QUERY DELETE FROM SMSCredit s WHERE s.SMSCreditId = SMSCreditId RETURNING s.*;
    ELSIF Opr = 'G' THEN
        RETURN QUERY SELECT * FROM SMSCredit s WHERE s.SMSCreditId = SMSCreditId;
    END IF;
END $$;

CREATE FUNCTION usp_SMSCredit_Search(CompanyId bigint = NULL, Search text = '') RETURNS SETOF SMSCredit LANGUAGE sql AS $$
    SELECT * FROM SMSCredit s WHERE s.CompanyId = $1 AND concat_ws(' ', s.CreditNoteNo, s.Description) ILIKE '%' || $2 || '%'
    ORDER BY s.TransactionDate DESC, s.SMSCreditId DESC $$;

-- Courier sheets -------------------------------------------------------------------------------

CREATE TABLE CourierSheet (
    CourierSheetId bigserial PRIMARY KEY, CompanyId bigint, Name text, DocketNo text, DocketDate timestamp, Status text,
    ContactNumber text, product text, Gender text, Response text, SendBy text, ReceivedBy text, ReceivedNumber text,
    Remarks text, Relative1 text, RelativeNumber1 text, Relative2 text, RelativeNumber2 text, Relative3 text, RelativeNumber3 text);

-- 'USheet' writes the sheet's relatives only.
CREATE FUNCTION usp_CourierSheet(CourierSheetId bigint = NULL, CompanyId bigint = NULL, Name text = NULL, DocketNo text = NULL,
    DocketDate timestamp = NULL, Status text = NULL, ContactNumber text = NULL, product text = NULL, Gender text = NULL,
    Response text = NULL, SendBy text = NULL, ReceivedBy text = NULL, ReceivedNumber text = NULL, Remarks text = NULL,
    Relative1 text = NULL, RelativeNumber1 text = NULL, Relative2 text = NULL, RelativeNumber2 text = NULL,
    Relative3 text = NULL, RelativeNumber3 text = NULL, Opr text = NULL)
RETURNS SETOF CourierSheet LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF Opr = 'I' THEN
        RETURN QUERY INSERT INTO CourierSheet (CompanyId, Name, DocketNo, DocketDate, Status, ContactNumber, product, Gender,
            Response, SendBy, ReceivedBy, ReceivedNumber, Remarks)
        VALUES (CompanyId, Name, DocketNo, DocketDate, Status, ContactNumber, product, Gender,
            Response, SendBy, ReceivedBy, ReceivedNumber, Remarks) RETURNING *;
    ELSIF Opr = 'U' THEN
        RETURN QUERY UPDATE CourierSheet s SET (CompanyId, Name, DocketNo, DocketDate, Status, ContactNumber, product, Gender,
            Response, SendBy, ReceivedBy, ReceivedNumber, Remarks)
        = (CompanyId, Name, DocketNo, DocketDate, Status, ContactNumber, product, Gender,
            Response, SendBy, ReceivedBy, ReceivedNumber, Remarks)
        WHERE s.CourierSheetId = CourierSheetId RETURNING s.*;
    ELSIF Opr = 'USheet' THEN
        RETURN QUERY UPDATE CourierSheet s SET (Relative1, RelativeNumber1, Relative2, RelativeNumber2, Relative3, RelativeNumber3)
            = (Relative1, RelativeNumber1, Relative2, RelativeNumber2, Relative3, RelativeNumber3)
            WHERE s.CourierSheetId = CourierSheetId RETURNING s.*;
    ELSIF Opr = 'D' THEN
        RETURN QUERY DELETE FROM CourierSheet s WHERE s.CourierSheetId = CourierSheetId RETURNING s.*;
    ELSIF Opr = 'G' THEN
        RETURN QUERY SELECT * FROM CourierSheet s WHERE s.CourierSheetId = CourierSheetId;
    END IF;
END $$;

CREATE FUNCTION usp_CourierSheet_Search(CompanyId bigint = NULL, Search text = '') RETURNS SETOF CourierSheet LANGUAGE sql AS $$
    SELECT * FROM CourierSheet s
    WHERE s.CompanyId = $1 AND concat_ws(' ', s.Name, s.DocketNo, s.Status, s.ContactNumber, s.product) ILIKE '%' || $2 || '%'
    ORDER BY s.DocketDate DESC, s.CourierSheetId DESC $$;

-- Rows @StartIndex to @EndIndex (from 1) of what usp_CourierSheet_Search finds.
CREATE FUNCTION usp_CourierSheet_Search_Paging(CompanyId bigint = NULL, Search text = '', StartIndex integer = 1, EndIndex integer = 10)
RETURNS SETOF CourierSheet LANGUAGE sql AS $$
    SELECT * FROM usp_CourierSheet_Search($1, $2) s ORDER BY s.DocketDate DESC, s.CourierSheetId DESC OFFSET greatest($3 - 1, 0) LIMIT greatest($4 - greatest($3, 1) + 1, 0) $$;

-- Calls to clients and to courier sheets' recipients ------------------------------------------

-- The calls that users make, as the calling pages record them (no bean writes them): to a client or about a courier sheet.
-- CallStatus 'Success' is a call that reached the person called.
CREATE TABLE CallLog (
    CallLogId bigserial PRIMARY KEY, CompanyId bigint, UserId bigint, ClientId bigint, CourierSheetId bigint,
    CallDate timestamp DEFAULT now(), CallStatus text, Remarks text);

-- The call list of a user: the company's clients, rows @StartIndex to @EndIndex (from 1) by name, each with the last
-- call that this user logged to it (null when not called yet).
CREATE FUNCTION usp_Client_Call(CompanyId bigint = NULL, UserId bigint = NULL, StartIndex integer = 1, EndIndex integer = 10)
RETURNS TABLE (ClientId bigint, ClientName text, MobileNo text, AlternateNo text, LastCallDate timestamp, LastCallStatus text)
LANGUAGE sql AS $$
    SELECT c.ClientId, c.ClientName, c.MobileNo, c.AlternateNo, l.CallDate, l.CallStatus
    FROM ClientData c LEFT JOIN LATERAL (SELECT * FROM CallLog l WHERE l.ClientId = c.ClientId AND l.UserId = $2
                                         ORDER BY l.CallDate DESC, l.CallLogId DESC LIMIT 1) l ON true
    WHERE c.CompanyId = $1
    ORDER BY c.ClientName, c.ClientId OFFSET greatest($3 - 1, 0) LIMIT greatest($4 - greatest($3, 1) + 1, 0) $$;

-- The call report: the company's successful calls to clients that meet @sWhere, a condition over this view's
-- columns passed through as it is (empty: all). @IsUnique 1 keeps only the last such call of each client.
-- @ReportFormat 1 orders the report by client, any other value by call date, newest first.
CREATE VIEW ClientCallLog AS
    SELECT l.CallLogId, l.CompanyId, l.UserId, l.CallDate, l.CallStatus, l.Remarks, c.ClientId, c.ClientName, c.MobileNo
    FROM CallLog l JOIN ClientData c ON c.ClientId = l.ClientId;

CREATE FUNCTION usp_Client_Call_Success(CompanyId bigint = NULL, sWhere text = '', ReportFormat integer = 0, IsUnique integer = 0)
RETURNS SETOF ClientCallLog LANGUAGE plpgsql AS $$
BEGIN
    RETURN QUERY EXECUTE format(
        'SELECT * FROM (SELECT %s * FROM ClientCallLog WHERE CompanyId = $1 AND CallStatus = ''Success'' AND (%s)
                        ORDER BY ClientId, CallDate DESC, CallLogId DESC) r ORDER BY %s',
        CASE WHEN IsUnique = 1 THEN 'DISTINCT ON (ClientId)' ELSE '' END, coalesce(nullif(sWhere, ''), 'true'),
        CASE WHEN ReportFormat = 1 THEN 'ClientName, CallDate DESC' ELSE 'CallDate DESC, CallLogId DESC' END)
    USING CompanyId;
END $$;

-- As usp_Client_Call, for courier sheets: the person named on each sheet and the numbers to call.
CREATE FUNCTION usp_CourierSheet_Call(CompanyId bigint = NULL, UserId bigint = NULL, StartIndex integer = 1, EndIndex integer = 10)
RETURNS TABLE (CourierSheetId bigint, Name text, DocketNo text, ContactNumber text, RelativeNumber1 text, RelativeNumber2 text,
    RelativeNumber3 text, LastCallDate timestamp, LastCallStatus text)
LANGUAGE sql AS $$
    SELECT s.CourierSheetId, s.Name, s.DocketNo, s.ContactNumber, s.RelativeNumber1, s.RelativeNumber2, s.RelativeNumber3, l.CallDate, l.CallStatus
    FROM CourierSheet s LEFT JOIN LATERAL (SELECT * FROM CallLog l WHERE l.CourierSheetId = s.CourierSheetId AND l.UserId = $2
                                           ORDER BY l.CallDate DESC, l.CallLogId DESC LIMIT 1) l ON true
    WHERE s.CompanyId = $1
    ORDER BY s.Name, s.CourierSheetId OFFSET greatest($3 - 1, 0) LIMIT greatest($4 - greatest($3, 1) + 1, 0) $$;

-- As usp_Client_Call_Success, for courier sheets (@IsUnique 1: the last such call of each sheet; 1 by name).
CREATE VIEW CourierSheetCallLog AS
    SELECT l.CallLogId, l.CompanyId, l.UserId, l.CallDate, l.CallStatus, l.Remarks, s.CourierSheetId, s.Name, s.DocketNo, s.ContactNumber
    FROM CallLog l JOIN CourierSheet s ON s.CourierSheetId = l.CourierSheetId;

CREATE FUNCTION usp_CourierSheet_Call_Success(CompanyId bigint = NULL, sWhere text = '', ReportFormat integer = 0, IsUnique integer = 0)
RETURNS SETOF CourierSheetCallLog LANGUAGE plpgsql AS $$
BEGIN
    RETURN QUERY EXECUTE format(
        'SELECT * FROM (SELECT %s * FROM CourierSheetCallLog WHERE CompanyId = $1 AND CallStatus = ''Success'' AND (%s)
                        ORDER BY CourierSheetId, CallDate DESC, CallLogId DESC) r ORDER BY %s',
        CASE WHEN IsUnique = 1 THEN 'DISTINCT ON (CourierSheetId)' ELSE '' END, coalesce(nullif(sWhere, ''), 'true'),
        CASE WHEN ReportFormat = 1 THEN 'Name, CallDate DESC' ELSE 'CallDate DESC, CallLogId DESC' END)
    USING CompanyId;
END $$;

-- SMS schedules and their log ------------------------------------------------------------------

-- A profile name is a company's own: the database refuses a second one (SMSSchedulerBean hands on its message).
CREATE TABLE SMSScheduler (
    SMSSchedulerId bigserial PRIMARY KEY, CompanyId bigint, ProfileName text, SMSMessage text, SMSType text,
    SchedulerStartDate timestamp, RecurrenceRule text, RecurrenceProperty text, SecondDiff integer, IsApproved boolean,
    UNIQUE (CompanyId, ProfileName));

CREATE FUNCTION usp_SMSScheduler(SMSSchedulerId bigint = NULL, CompanyId bigint = NULL, ProfileName text = NULL,
    SMSMessage text = NULL, SMSType text = NULL, SchedulerStartDate timestamp = NULL, RecurrenceRule text = NULL,
    RecurrenceProperty text = NULL, SecondDiff integer = NULL, IsApproved boolean = NULL, Opr text = NULL)
RETURNS SETOF SMSScheduler LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF Opr = 'I' THEN
        RETURN QUERY INSERT INTO SMSScheduler (CompanyId, ProfileName, SMSMessage, SMSType, SchedulerStartDate, RecurrenceRule, RecurrenceProperty, SecondDiff, IsApproved)
            VALUES (CompanyId, ProfileName, SMSMessage, SMSType, SchedulerStartDate, RecurrenceRule, RecurrenceProperty, SecondDiff, IsApproved) RETURNING *;
    ELSIF Opr = 'U' THEN
        RETURN QUERY UPDATE SMSScheduler s SET (CompanyId, ProfileName, SMSMessage, SMSType, SchedulerStartDate, RecurrenceRule, RecurrenceProperty, SecondDiff, IsApproved)
            = (CompanyId, ProfileName, SMSMessage, SMSType, SchedulerStartDate, RecurrenceRule, RecurrenceProperty, SecondDiff, IsApproved)
            WHERE s.SMSSchedulerId = SMSSchedulerId RETURNING s.*;
    ELSIF Opr = 'D' THEN
        RETURN QUERY DELETE FROM SMSScheduler s WHERE s.SMSSchedulerId = SMSSchedulerId RETURNING s.*;
    ELSIF Opr = 'G' THEN
        RETURN QUERY SELECT * FROM SMSScheduler s WHERE s.SMSSchedulerId = SMSSchedulerId;
    END IF;
END $$;

CREATE FUNCTION usp_SMSScheduler_Search(Search text = '', CompanyId bigint = NULL) RETURNS SETOF SMSScheduler LANGUAGE sql AS $$
    SELECT * FROM SMSScheduler s WHERE s.CompanyId = $2 AND concat_ws(' ', s.ProfileName, s.SMSMessage, s.SMSType) ILIKE '%' || $1 || '%'
    ORDER BY s.ProfileName $$;

CREATE FUNCTION usp_SMSScheduler_Select(Opr text = NULL, CompanyId bigint = NULL, ProfileName text = NULL, SMSSchedulerId bigint = 0)
RETURNS SETOF SMSScheduler LANGUAGE sql AS $$
    SELECT * FROM SMSScheduler s
    WHERE s.CompanyId = $2 AND CASE $1
        WHEN 'CheckNameInsert' THEN lower(s.ProfileName) = lower($3)
        WHEN 'CheckNameUpdate' THEN lower(s.ProfileName) = lower($3) AND s.SMSSchedulerId <> $4
        WHEN 'GD' THEN true
        ELSE false END
    ORDER BY s.ProfileName $$;

-- What the sending side records for each message of a schedule (no bean writes it).
CREATE TABLE SMSSchedulerLog (
    SMSSchedulerLogId bigserial PRIMARY KEY, SMSSchedulerId bigint REFERENCES SMSScheduler ON DELETE CASCADE, MobileNo text,
    MessageStatus text, SentDate timestamp DEFAULT now());

-- A row for each of the company's schedules whose profile name @Search matches, with the number of its messages in
-- @MessageStatus (empty: any) and when the last was sent. @QueryFlag 1 keeps only schedules that have such messages.
CREATE FUNCTION usp_SMSSchedulerLog_Search(Search text = '', CompanyId bigint = NULL, QueryFlag integer = 0, MessageStatus text = '')
RETURNS TABLE (SMSSchedulerId bigint, ProfileName text, SMSMessage text, Messages bigint, LastSentDate timestamp)
LANGUAGE sql AS $$
    SELECT s.SMSSchedulerId, s.ProfileName, s.SMSMessage, count(l.SMSSchedulerLogId), max(l.SentDate)
    FROM SMSScheduler s LEFT JOIN SMSSchedulerLog l ON l.SMSSchedulerId = s.SMSSchedulerId AND ($4 = '' OR l.MessageStatus = $4)
    WHERE s.CompanyId = $2 AND s.ProfileName ILIKE '%' || $1 || '%'
    GROUP BY s.SMSSchedulerId
    HAVING $3 <> 1 OR count(l.SMSSchedulerLogId) > 0
    ORDER BY s.ProfileName $$;

-- Each message, newest first, of the company's schedules whose profile name or recipient @Search matches, in @MessageStatus (empty: any).
CREATE FUNCTION usp_SMSSchedulerLog_Detail(Search text = '', CompanyId bigint = NULL, MessageStatus text = '')
RETURNS TABLE (SMSSchedulerLogId bigint, SMSSchedulerId bigint, ProfileName text, MobileNo text, MessageStatus text, SentDate timestamp)
LANGUAGE sql AS $$
    SELECT l.SMSSchedulerLogId, s.SMSSchedulerId, s.ProfileName, l.MobileNo, l.MessageStatus, l.SentDate
    FROM SMSSchedulerLog l JOIN SMSScheduler s ON s.SMSSchedulerId = l.SMSSchedulerId
    WHERE s.CompanyId = $2 AND concat_ws(' ', s.ProfileName, l.MobileNo) ILIKE '%' || $1 || '%' AND ($3 = '' OR l.MessageStatus = $3)
    ORDER BY l.SentDate DESC, l.SMSSchedulerLogId DESC $$;

-- E-mail schedules and their log: as for SMS --------------------------------------------------

CREATE TABLE EmailScheduler (
    EmailSchedulerId bigserial PRIMARY KEY, CompanyId bigint, ProfileName text, EmailSubject text, EmailMessage text,
    EmailType text, SchedulerStartDate timestamp, RecurrenceRule text, RecurrenceProperty text, SecondDiff integer,
    IsApproved boolean, UNIQUE (CompanyId, ProfileName));

CREATE FUNCTION usp_EmailScheduler(EmailSchedulerId bigint = NULL, CompanyId bigint = NULL, ProfileName text = NULL,
    EmailSubject text = NULL, EmailMessage text = NULL, EmailType text = NULL, SchedulerStartDate timestamp = NULL,
    RecurrenceRule text = NULL, RecurrenceProperty text = NULL, SecondDiff integer = NULL, IsApproved boolean = NULL, Opr text = NULL)
RETURNS SETOF EmailScheduler LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF Opr = 'I' THEN
        RETURN QUERY INSERT INTO EmailScheduler (CompanyId, ProfileName, EmailSubject, EmailMessage, EmailType, SchedulerStartDate, RecurrenceRule, RecurrenceProperty, SecondDiff, IsApproved)
            VALUES (CompanyId, ProfileName, EmailSubject, EmailMessage, EmailType, SchedulerStartDate, RecurrenceRule, RecurrenceProperty, SecondDiff, IsApproved) RETURNING *;
    ELSIF Opr = 'U' THEN
        RETURN QUERY UPDATE EmailScheduler s SET (CompanyId, ProfileName, EmailSubject, EmailMessage, EmailType, SchedulerStartDate, RecurrenceRule, RecurrenceProperty, SecondDiff, IsApproved)
            = (CompanyId, ProfileName, EmailSubject, EmailMessage, EmailType, SchedulerStartDate, RecurrenceRule, RecurrenceProperty, SecondDiff, IsApproved)
            WHERE s.EmailSchedulerId = EmailSchedulerId RETURNING s.*;
    ELSIF Opr = 'D' THEN
        RETURN QUERY DELETE FROM EmailScheduler s WHERE s.EmailSchedulerId = EmailSchedulerId RETURNING s.*;
    ELSIF Opr = 'G' THEN
        RETURN QUERY SELECT * FROM EmailScheduler s WHERE s.EmailSchedulerId = EmailSchedulerId;
    END IF;
END $$;

CREATE FUNCTION usp_EmailScheduler_Search(Search text = '', CompanyId bigint = NULL) RETURNS SETOF EmailScheduler LANGUAGE sql AS $$
    SELECT * FROM EmailScheduler s WHERE s.CompanyId = $2 AND concat_ws(' ', s.ProfileName, s.EmailSubject, s.EmailType) ILIKE '%' || $1 || '%'
    ORDER BY s.ProfileName $$;

CREATE FUNCTION usp_EmailScheduler_Select(Opr text = NULL, ProfileName text = NULL, CompanyId bigint = NULL, EmailSchedulerId bigint = 0)
RETURNS SETOF EmailScheduler LANGUAGE sql AS $$
    SELECT * FROM EmailScheduler s
    WHERE s.CompanyId = $3 AND CASE $1
        WHEN 'CheckNameInsert' THEN lower(s.ProfileName) = lower($2)
        WHEN 'CheckNameUpdate' THEN lower(s.ProfileName) = lower($2) AND s.EmailSchedulerId <> $4
        WHEN 'GD' THEN true
        ELSE false END
    ORDER BY s.ProfileName $$;

CREATE TABLE EmailSchedulerLog (
    EmailSchedulerLogId bigserial PRIMARY KEY, EmailSchedulerId bigint REFERENCES EmailScheduler ON DELETE CASCADE, EmailId text,
    EmailStatus text, SentDate timestamp DEFAULT now());

CREATE FUNCTION usp_EmailSchedulerLog_Search(CompanyId bigint = NULL, Search text = '', QueryFlag integer = 0, EmailStatus text = '')
RETURNS TABLE (EmailSchedulerId bigint, ProfileName text, EmailSubject text, Emails bigint, LastSentDate timestamp)
LANGUAGE sql AS $$
    SELECT s.EmailSchedulerId, s.ProfileName, s.EmailSubject, count(l.EmailSchedulerLogId), max(l.SentDate)
    FROM EmailScheduler s LEFT JOIN EmailSchedulerLog l ON l.EmailSchedulerId = s.EmailSchedulerId AND ($4 = '' OR l.EmailStatus = $4)
    WHERE s.CompanyId = $1 AND s.ProfileName ILIKE '%' || $2 || '%'
    GROUP BY s.EmailSchedulerId
    HAVING $3 <> 1 OR count(l.EmailSchedulerLogId) > 0
    ORDER BY s.ProfileName $$;

CREATE FUNCTION usp_EmailSchedulerLog_Detail(Search text = '', CompanyId bigint = NULL, EmailStatus text = '')
RETURNS TABLE (EmailSchedulerLogId bigint, EmailSchedulerId bigint, ProfileName text, EmailId text, EmailStatus text, SentDate timestamp)
LANGUAGE sql AS $$
    SELECT l.EmailSchedulerLogId, s.EmailSchedulerId, s.ProfileName, l.EmailId, l.EmailStatus, l.SentDate
    FROM EmailSchedulerLog l JOIN EmailScheduler s ON s.EmailSchedulerId = l.EmailSchedulerId
    WHERE s.CompanyId = $2 AND concat_ws(' ', s.ProfileName, l.EmailId) ILIKE '%' || $1 || '%' AND ($3 = '' OR l.EmailStatus = $3)
    ORDER BY l.SentDate DESC, l.EmailSchedulerLogId DESC $$;
