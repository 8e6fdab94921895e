-- The tables the job processors use, for the SQLite database that stands in for SQL Server.
-- The runner applies this file to a database that has no tables.

-- Readers do not block writers, as on SQL Server: a job queues steps (through CommonDataProvider)
-- while its ReadyPayContext query is still being read.
PRAGMA journal_mode = WAL;

CREATE TABLE dboptions (
    DBVersionNumber INTEGER NOT NULL DEFAULT -1,
    dbverNet INTEGER NOT NULL DEFAULT -1
);
INSERT INTO dboptions (DBVersionNumber) VALUES (-1);

CREATE TABLE SJob (
    Job TEXT PRIMARY KEY COLLATE NOCASE,
    Co TEXT,
    JobClass TEXT,
    Props TEXT,
    State TEXT,
    ResultCode TEXT,
    PredecessorJob TEXT
);

CREATE TABLE SJobClass (
    JobClass TEXT PRIMARY KEY COLLATE NOCASE,
    ErrorUser TEXT,
    WarningUser TEXT
);

CREATE TABLE SJobResults (
    Job TEXT PRIMARY KEY COLLATE NOCASE,
    ProgressLog TEXT,
    ErrorLog TEXT,
    WarningLog TEXT
);

CREATE TABLE SJobStatus (
    Job TEXT PRIMARY KEY COLLATE NOCASE
);

CREATE TABLE CInfo (
    Co TEXT PRIMARY KEY COLLATE NOCASE,
    Name TEXT,
    Guidfield TEXT COLLATE NOCASE,
    CalendarId TEXT,
    SbGroupID TEXT,
    DeliverySBGroupID TEXT,
    Csr1 TEXT,
    Csr2 TEXT,
    Contact1Email TEXT,
    Contact2Email TEXT,
    Contact3Email TEXT,
    VerifyPayroll INTEGER NOT NULL DEFAULT 0,
    Ein TEXT,
    Dba TEXT,
    Status TEXT,
    ParentCompany TEXT COLLATE NOCASE
);

-- When a company's automatic processing of one input type (AutoProc, …) is scheduled, and for
-- which calendar entry.
CREATE TABLE CScheduledProcessing (
    Co TEXT NOT NULL COLLATE NOCASE,
    InputType TEXT NOT NULL,
    ScheduledDate TEXT NOT NULL,
    CalendarId TEXT NOT NULL
);

CREATE TABLE CCalendar (
    CalendarId TEXT PRIMARY KEY COLLATE NOCASE,
    Co TEXT COLLATE NOCASE,
    CheckDate TEXT,
    Process INTEGER,
    Status TEXT
);

CREATE TABLE CCalendarDetail (
    CalendarId TEXT COLLATE NOCASE,
    Status TEXT
);

CREATE TABLE SUsers (
    UserName TEXT PRIMARY KEY COLLATE NOCASE,
    Email TEXT,
    UserType TEXT,
    Co TEXT COLLATE NOCASE
);

CREATE TABLE TNode (
    NodeID TEXT PRIMARY KEY COLLATE NOCASE,
    ContextID TEXT
);

-- Props: the report's run properties as a props block (CompanyList=…).
CREATE TABLE RReport (
    ReportID TEXT PRIMARY KEY COLLATE NOCASE,
    Props TEXT
);

CREATE TABLE SReportSchedule (
    Schedule TEXT PRIMARY KEY COLLATE NOCASE,
    ReportID TEXT NOT NULL,
    Active INTEGER NOT NULL DEFAULT 1,
    LastRun TEXT,
    NextRun TEXT,
    Frequency TEXT NOT NULL DEFAULT 'D',
    "Collate" INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE SReportScheduleCompanyList (
    Schedule TEXT NOT NULL COLLATE NOCASE,
    Co TEXT NOT NULL COLLATE NOCASE,
    PRIMARY KEY (Schedule, Co)
);

-- A service bureau (SB group); its notifications are sent from NotificationEmail.
CREATE TABLE SSbInfo (
    Id TEXT PRIMARY KEY COLLATE NOCASE,
    Name TEXT,
    ContactEmail TEXT,
    Phone TEXT,
    NotificationEmail TEXT
);

CREATE TABLE SCustomerServiceRep (
    Name TEXT PRIMARY KEY COLLATE NOCASE,
    UserName TEXT
);

-- A company's taxes over date ranges; dates are kept as date strings (MM/dd/yyyy).
CREATE TABLE CTax (
    Co TEXT NOT NULL COLLATE NOCASE,
    Tcode TEXT NOT NULL COLLATE NOCASE,
    Guidfield TEXT COLLATE NOCASE,
    Ein TEXT,
    StartDate TEXT,
    EndDate TEXT,
    OverrideTaxRate TEXT,
    BlockTax TEXT,
    DepositWith TEXT,
    TaxType TEXT,
    Description TEXT,
    EeTax TEXT,
    Priority TEXT
);

CREATE TABLE STaxCodes (
    Tcode TEXT PRIMARY KEY COLLATE NOCASE,
    Description TEXT,
    TaxType TEXT,
    DepositWith TEXT,
    EeTax TEXT,
    Priority TEXT
);

CREATE TABLE STaxTable (
    Tcode TEXT NOT NULL COLLATE NOCASE,
    FilingStatus TEXT,
    StartDate TEXT,
    EndDate TEXT,
    ErTaxRate TEXT
);

CREATE TABLE SStates (
    State TEXT PRIMARY KEY COLLATE NOCASE,
    Name TEXT
);

-- The folders that jobs use, by name (Temp, Reports, ...); Path ends with a separator.
CREATE TABLE SPath (
    PathName TEXT PRIMARY KEY COLLATE NOCASE,
    Path TEXT
);

CREATE TABLE CompanyContacts (
    Co TEXT NOT NULL COLLATE NOCASE,
    ContactId TEXT NOT NULL,
    Active INTEGER NOT NULL DEFAULT 1,
    WorkEmail TEXT,
    OtherEmail TEXT,
    CellPhone TEXT,
    CellPhoneProvider TEXT,
    PRIMARY KEY (Co, ContactId)
);

-- NotificationMethod: WorkEmail, OtherEmail, Text or CellPhone.
CREATE TABLE CompanyContactSubscriptions (
    Co TEXT NOT NULL COLLATE NOCASE,
    ContactId TEXT NOT NULL,
    SubscriptionType TEXT NOT NULL COLLATE NOCASE,
    Subscribed INTEGER NOT NULL DEFAULT 1,
    NotificationMethod TEXT,
    PRIMARY KEY (Co, ContactId, SubscriptionType)
);

-- Frequency: D daily, W weekly, M monthly, Q quarterly, Y yearly. RecipientType: '' (the
-- addresses in RecipientTypeValue), CSR, Subscription, UserType or CompanyPrimaryContacts.
CREATE TABLE ServiceBureauNotifications (
    NotificationCode TEXT PRIMARY KEY COLLATE NOCASE,
    Description TEXT,
    NotificationType TEXT,
    Active INTEGER NOT NULL DEFAULT 1,
    Frequency TEXT NOT NULL DEFAULT 'D',
    LastCheck TEXT,
    NextCheck TEXT,
    RecordSelectionQuery TEXT,
    IncludeRecordSet INTEGER NOT NULL DEFAULT 0,
    "Collate" INTEGER NOT NULL DEFAULT 0,
    RecipientType TEXT,
    RecipientTypeValue TEXT,
    OtherContactEmail TEXT,
    NotificationSubject TEXT,
    NotificationMessage TEXT,
    NotificationTemplate TEXT,
    AllowTextMessage INTEGER NOT NULL DEFAULT 0,
    SMSMessageSubject TEXT,
    SMSMessageBody TEXT
);

CREATE TABLE ServiceBureauNotificationLog (
    NotificationCode TEXT,
    Co TEXT,
    MessageTo TEXT,
    MessageFrom TEXT,
    MessageSubject TEXT,
    MessageBody TEXT,
    StatusMsg TEXT,
    SMS TEXT
);

-- Whether a service bureau ("0": the default) may send messages of a Type (SMS).
CREATE TABLE SMessageProvider (
    SBGroupID TEXT NOT NULL,
    Type TEXT NOT NULL,
    Enabled INTEGER NOT NULL DEFAULT 1
);

-- Text message gateways of a service bureau ("0": the default), tried in stored order.
CREATE TABLE SSMSGateway (
    SBGroupID TEXT NOT NULL,
    Provider TEXT NOT NULL,
    Enabled INTEGER NOT NULL DEFAULT 1,
    AuthField1 TEXT,
    AuthField2 TEXT,
    AuthField3 TEXT,
    Passcode TEXT
);

CREATE TABLE SystemCellPhoneProvider (
    Provider TEXT PRIMARY KEY COLLATE NOCASE,
    EmailSuffix TEXT
);

CREATE TABLE EInfo (
    Co TEXT NOT NULL COLLATE NOCASE,
    Id TEXT NOT NULL,
    Guidfield TEXT COLLATE NOCASE,
    PRIMARY KEY (Co, Id)
);

-- An employee's latest SSN verification; EVSResult is the verification code (0: verified).
CREATE TABLE EEVS (
    Co TEXT NOT NULL COLLATE NOCASE,
    Id TEXT NOT NULL,
    Guidfield TEXT COLLATE NOCASE,
    EVSDate TEXT,
    EVSResult TEXT,
    PRIMARY KEY (Co, Id)
);

-- Payroll verification tests. Co '' with Required = 1: a required test of every company.
-- PayrollHoldIndicator: '1' rows are expected, '0' rows are problems; ReportingLevel: Error or
-- Warning. The message templates take each row's values by [column].
CREATE TABLE CPayrollVerify (
    TestId TEXT PRIMARY KEY COLLATE NOCASE,
    Co TEXT COLLATE NOCASE,
    Description TEXT,
    Sql TEXT,
    Active INTEGER NOT NULL DEFAULT 1,
    IsPostProcessing INTEGER NOT NULL DEFAULT 0,
    Required INTEGER NOT NULL DEFAULT 0,
    PayrollHoldIndicator TEXT NOT NULL DEFAULT '0',
    ReportingLevel TEXT,
    LogMessageSuccess TEXT,
    LogMessageFailure TEXT
);

-- The result of each verification test for a calendar entry.
CREATE TABLE CCalendarVerify (
    co TEXT NOT NULL COLLATE NOCASE,
    calendarId TEXT NOT NULL COLLATE NOCASE,
    verificationId TEXT NOT NULL COLLATE NOCASE,
    result TEXT,
    approved INTEGER NOT NULL DEFAULT 0,
    approvedUser TEXT,
    isPostProcessing TEXT,
    PRIMARY KEY (calendarId, verificationId)
);

-- As DbVer00002 creates it.
CREATE TABLE CCalendarVerifyDetail (
    co TEXT NOT NULL,
    calendarId TEXT NOT NULL COLLATE NOCASE,
    verificationId TEXT NOT NULL COLLATE NOCASE,
    itemText TEXT,
    result TEXT,
    approved INTEGER NOT NULL DEFAULT 0,
    approvedUser TEXT,
    guidField TEXT NOT NULL DEFAULT (lower(hex(randomblob(16)))),
    lastChange TEXT NOT NULL DEFAULT CURRENT_TIMESTAMP,
    lastChangeUser TEXT NOT NULL DEFAULT 'JobProcessors',
    hasLink INTEGER NOT NULL DEFAULT 0,
    linkPage TEXT,
    linkGuid TEXT
);

-- The job steps of each service, queued in Seq order.
CREATE TABLE SServiceDetail (
    Service TEXT,
    ServiceLevel TEXT,
    JobClass TEXT,
    Seq INTEGER,
    Props TEXT
);

CREATE TABLE CAccr (
    Co TEXT NOT NULL COLLATE NOCASE,
    Bcode TEXT NOT NULL COLLATE NOCASE,
    TransferExcessBenefitCode TEXT,
    EndingBalanceBehavior TEXT,
    PRIMARY KEY (Co, Bcode)
);

-- EAccrPrecalc, EAccrBankBalancePrecalc and EAccrHistPrecalc are copies of EAccr,
-- EAccrBankBalance and EAccrHist with the same columns in the same order (PrecalcAccruals.Net
-- copies with SELECT *).
CREATE TABLE EAccr (
    Guidfield TEXT PRIMARY KEY COLLATE NOCASE DEFAULT (lower(hex(randomblob(16)))),
    Co TEXT COLLATE NOCASE,
    Id TEXT COLLATE NOCASE,
    Bcode TEXT COLLATE NOCASE,
    StartDate TEXT,
    EndDate TEXT,
    ItemStatus TEXT,
    AvailableHours REAL,
    AvailableDollars REAL,
    ProbationHours REAL,
    ProbationDollars REAL
);

CREATE TABLE EAccrPrecalc (
    Guidfield TEXT PRIMARY KEY COLLATE NOCASE DEFAULT (lower(hex(randomblob(16)))),
    Co TEXT COLLATE NOCASE,
    Id TEXT COLLATE NOCASE,
    Bcode TEXT COLLATE NOCASE,
    StartDate TEXT,
    EndDate TEXT,
    ItemStatus TEXT,
    AvailableHours REAL,
    AvailableDollars REAL,
    ProbationHours REAL,
    ProbationDollars REAL
);

CREATE TABLE EAccrBankBalance (
    Co TEXT COLLATE NOCASE,
    Id TEXT COLLATE NOCASE,
    Bcode TEXT COLLATE NOCASE,
    BankHours REAL,
    BankDollars REAL
);

CREATE TABLE EAccrBankBalancePrecalc (
    Co TEXT COLLATE NOCASE,
    Id TEXT COLLATE NOCASE,
    Bcode TEXT COLLATE NOCASE,
    BankHours REAL,
    BankDollars REAL
);

-- Process: the process of the calendar entry that recorded the change.
CREATE TABLE EAccrHist (
    Guidfield TEXT PRIMARY KEY COLLATE NOCASE DEFAULT (lower(hex(randomblob(16)))),
    Co TEXT COLLATE NOCASE,
    Id TEXT COLLATE NOCASE,
    Bcode TEXT COLLATE NOCASE,
    Process INTEGER
);

CREATE TABLE EAccrHistPrecalc (
    Guidfield TEXT PRIMARY KEY COLLATE NOCASE DEFAULT (lower(hex(randomblob(16)))),
    Co TEXT COLLATE NOCASE,
    Id TEXT COLLATE NOCASE,
    Bcode TEXT COLLATE NOCASE,
    Process INTEGER
);

-- The accrual balances as a calendar entry left them.
CREATE TABLE EAccrBalanceHistory (
    Guidfield TEXT PRIMARY KEY COLLATE NOCASE DEFAULT (lower(hex(randomblob(16)))),
    Co TEXT COLLATE NOCASE,
    Id TEXT COLLATE NOCASE,
    Bcode TEXT COLLATE NOCASE,
    CalendarId TEXT COLLATE NOCASE,
    AvailableHours REAL,
    AvailableDollars REAL,
    ProbationHours REAL,
    ProbationDollars REAL
);

-- DbVer00003, with the columns of DbVer00034 and DbVer00036.
CREATE TABLE EEmployeeEligibilityLog (
    Co TEXT NOT NULL COLLATE NOCASE,
    Id TEXT NOT NULL COLLATE NOCASE,
    EligibilityType TEXT,
    ItemCode TEXT NOT NULL COLLATE NOCASE,
    PriorStatus TEXT,
    ItemStatus TEXT NOT NULL,
    EffectiveDate TEXT NOT NULL,
    EventDate TEXT NOT NULL,
    Guidfield TEXT PRIMARY KEY COLLATE NOCASE DEFAULT (lower(hex(randomblob(16)))),
    LastChange TEXT NOT NULL DEFAULT CURRENT_TIMESTAMP,
    LastChangeUser TEXT NOT NULL DEFAULT 'JobProcessors',
    EligibilityGuid TEXT,
    PriorDate TEXT,
    CalendarId TEXT COLLATE NOCASE,
    RevertedTimestamp TEXT,
    IsReverted INTEGER NOT NULL DEFAULT 0
);
