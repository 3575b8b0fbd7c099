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
