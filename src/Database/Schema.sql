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
    Job TEXT PRIMARY KEY COLLATE NOCASE,
    PercentComplete TEXT,
    MessageText TEXT,
    State TEXT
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
    ParentCompany TEXT COLLATE NOCASE,
    LastChange TEXT,
    LastChangeUser TEXT,
    StartDate TEXT,
    EndDate TEXT,
    DeliveryAddress1 TEXT,
    DeliveryAddress2 TEXT,
    DeliveryCity TEXT,
    DeliveryState TEXT,
    DeliveryZip TEXT,
    DeliverAfter TEXT,
    DeliverBy TEXT,
    DeliveryMemo TEXT,
    Address1 TEXT,
    Address2 TEXT,
    City TEXT,
    State TEXT,
    Zip TEXT,
    Phone TEXT,
    Contact1 TEXT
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
    Status TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CalendarGuid TEXT,
    BlockCheckPrinting TEXT,
    BlockReportPrinting TEXT,
    BlockAccruals TEXT,
    FullyBlockAccruals TEXT
);

CREATE TABLE CCalendarDetail (
    CalendarId TEXT COLLATE NOCASE,
    Status TEXT,
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CalendarGuid TEXT,
    DayBits TEXT
);

CREATE TABLE SUsers (
    UserName TEXT PRIMARY KEY COLLATE NOCASE,
    Email TEXT,
    UserType TEXT,
    Co TEXT COLLATE NOCASE,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Company TEXT,
    Title TEXT,
    ForcePassword TEXT
);

CREATE TABLE TNode (
    NodeID TEXT PRIMARY KEY COLLATE NOCASE,
    ContextID TEXT,
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Name TEXT,
    Type TEXT,
    ParentNodeID TEXT,
    NodeTypeID TEXT,
    Label TEXT,
    Description TEXT,
    Sequence TEXT
);

-- Props: the report's run properties as a props block (CompanyList=…).
CREATE TABLE RReport (
    ReportID TEXT PRIMARY KEY COLLATE NOCASE,
    Props TEXT,
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    ReportName TEXT,
    PhysicalReportID TEXT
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
    UserName TEXT,
    CsrId TEXT,
    LastChange TEXT
);

-- A company's taxes over date ranges; dates are kept as date strings (MM/dd/yyyy).
CREATE TABLE CTax (
    Co TEXT NOT NULL COLLATE NOCASE,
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
    Priority TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Filing TEXT NOT NULL COLLATE NOCASE,
    Rate NUMERIC
);

CREATE TABLE STaxCodes (
    Tcode TEXT PRIMARY KEY COLLATE NOCASE,
    Description TEXT,
    TaxType TEXT,
    DepositWith TEXT,
    EeTax TEXT,
    Priority TEXT,
    RelatedTcode TEXT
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

-- PrinterCode: the printer key that jobs name; PhysicalPrinter: its share path (\\server\share).
CREATE TABLE SPrinters (
    PrinterCode TEXT PRIMARY KEY COLLATE NOCASE,
    PrinterName TEXT,
    PhysicalPrinter TEXT,
    Port TEXT,
    DeviceDriver TEXT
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
    FullName TEXT,
    FirstName TEXT,
    LastName TEXT,
    Title TEXT,
    WorkPhone TEXT,
    Attributes TEXT,
    IsPrimary TEXT,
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

-- The declared types (DATETIME, BIT, MONEY) tell FutureChanges.Net how to compare a field.
CREATE TABLE EInfo (
    Co TEXT NOT NULL COLLATE NOCASE,
    Id TEXT NOT NULL,
    Guidfield TEXT COLLATE NOCASE,
    LastChange TEXT,
    LastChangeUser TEXT,
    Photo TEXT,
    Suffix TEXT,
    FirstName TEXT,
    LastName TEXT,
    SSN TEXT,
    HireDate DATETIME,
    EmpStatus TEXT,
    Seasonal BIT,
    Rate MONEY,
    BirthDate TEXT,
    MaritalStatus TEXT,
    TaxForm TEXT,
    RehireDate TEXT,
    TermDate TEXT,
    LOSDate TEXT,
    EmpType TEXT,
    UnionCode TEXT,
    Owner TEXT,
    OwnerRelated TEXT,
    OwnerPercent TEXT,
    ACAFTECalcType TEXT,
    Salary TEXT,
    Ee401kEligibleDate TEXT,
    HealthInsuranceEligibleDate TEXT,
    PositionCode TEXT,
    Title TEXT,
    MiddleName TEXT,
    Address1 TEXT,
    Address2 TEXT,
    City TEXT,
    State TEXT,
    Zip TEXT,
    Mailing_Address1 TEXT,
    Mailing_Address2 TEXT,
    Mailing_City TEXT,
    Mailing_State TEXT,
    Mailing_Zip TEXT,
    ForeignAddress1 TEXT,
    ForeignAddress2 TEXT,
    ForeignCity TEXT,
    ForeignProvince TEXT,
    ForeignPostalCode TEXT,
    Country TEXT,
    SortField1 TEXT,
    SortField2 TEXT,
    SortField3 TEXT,
    SortField4 TEXT,
    SortField5 TEXT,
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
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Type TEXT,
    Frequency TEXT,
    ProbationSetting TEXT,
    ProbationDays INTEGER,
    FrontLoadHours REAL,
    FrontLoadDollars REAL,
    EligibilityCode TEXT COLLATE NOCASE,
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
    ProbationDollars REAL,
    AllowNegativeOverride TEXT,
    Amount TEXT,
    CarryOverMaximum TEXT,
    Hours TEXT,
    LastAccrueDate TEXT,
    LastClearDate TEXT,
    LengthOfService TEXT,
    MaxNegativeAllowedOverride TEXT,
    Maximum TEXT,
    OverrideAmount TEXT,
    OverrideHours TEXT,
    OverrideRate TEXT,
    Rate TEXT,
    TotalDollars TEXT,
    TotalHours TEXT,
    UseDollars TEXT,
    UsedDollars TEXT,
    UsedHours TEXT,
    ProbationEndDate TEXT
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
    ProbationDollars REAL,
    AllowNegativeOverride TEXT,
    Amount TEXT,
    CarryOverMaximum TEXT,
    Hours TEXT,
    LastAccrueDate TEXT,
    LastClearDate TEXT,
    LengthOfService TEXT,
    MaxNegativeAllowedOverride TEXT,
    Maximum TEXT,
    OverrideAmount TEXT,
    OverrideHours TEXT,
    OverrideRate TEXT,
    Rate TEXT,
    TotalDollars TEXT,
    TotalHours TEXT,
    UseDollars TEXT,
    UsedDollars TEXT,
    UsedHours TEXT,
    ProbationEndDate TEXT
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
    Process INTEGER,
    TransactionType TEXT,
    TransactionDate TEXT,
    Hours REAL,
    Dollars REAL,
    CheckSequence INTEGER
);

CREATE TABLE EAccrHistPrecalc (
    Guidfield TEXT PRIMARY KEY COLLATE NOCASE DEFAULT (lower(hex(randomblob(16)))),
    Co TEXT COLLATE NOCASE,
    Id TEXT COLLATE NOCASE,
    Bcode TEXT COLLATE NOCASE,
    Process INTEGER,
    TransactionType TEXT,
    TransactionDate TEXT,
    Hours REAL,
    Dollars REAL,
    CheckSequence INTEGER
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

-- CompanyImport.Net: the company record and the tables it converts from M3, the report tables
-- it copies, and the mappings of M3 columns and codes.

CREATE TABLE CAddress (
    Co TEXT,
    AddressType TEXT,
    StartDate TEXT,
    EndDate TEXT,
    Address1 TEXT,
    Address2 TEXT,
    City TEXT,
    State TEXT,
    Zip TEXT,
    IsDefault TEXT,
    Guidfield TEXT,
    Other1 TEXT,
    Other2 TEXT,
    Notes TEXT,
    LastChange TEXT,
    Name TEXT
);

CREATE TABLE CHROptionCode (
    Co TEXT,
    OptionType TEXT,
    OptionValue TEXT,
    Description TEXT,
    Guidfield TEXT
);

CREATE TABLE ReadyPayLogExclude (
    Co TEXT
);

CREATE TABLE SCompanySetDetail (
    CompanySet TEXT,
    Co TEXT
);

CREATE TABLE RReportType (
    ReportTypeID TEXT,
    Label TEXT
);

CREATE TABLE RMasterReportList (
    ReportId TEXT,
    ReportType TEXT,
    M3ReportId TEXT
);

-- Which M3 column (M3_FieldName) each ReadyPay column (RP_FieldName) of a table comes from; an
-- empty one on either side has no counterpart.
CREATE TABLE ReadyPayTableMapping (
    TableName TEXT NOT NULL,
    RP_FieldName TEXT,
    M3_FieldName TEXT,
    HasMapping INTEGER NOT NULL DEFAULT 0
);

-- The ReadyPay code (RPCode) of another system's code (TheirCode) of a kind (ItemType: TaxCode, …).
CREATE TABLE ReadyPayConversionMapping (
    ItemType TEXT NOT NULL,
    TheirCode TEXT NOT NULL,
    RPCode TEXT NOT NULL,
    RemoteSystem TEXT NOT NULL,
    RPDepositWith TEXT DEFAULT '',
    PRIMARY KEY (ItemType, TheirCode, RemoteSystem)
);

CREATE TABLE C401kFund (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    PlanName TEXT
);

CREATE TABLE C401kMatch (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    EffectivePeriodEnd TEXT
);

CREATE TABLE C401kSource (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    SourceCode TEXT
);

CREATE TABLE C401kStatus (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    StatusName TEXT
);

CREATE TABLE CAccrChart (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Factor NUMERIC,
    NumberOfMonths TEXT,
    Bcode TEXT COLLATE NOCASE,
    CarryOverMaximum REAL
);

CREATE TABLE CAgency (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Agency TEXT COLLATE NOCASE,
    State TEXT
);

CREATE TABLE CAutoPost (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Code TEXT,
    Type TEXT
);

CREATE TABLE CBankAccount (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Acct TEXT,
    Description TEXT
);

CREATE TABLE CBilling (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Contact TEXT
);

CREATE TABLE CBillingCommission (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    OrdFulFillBy TEXT
);

CREATE TABLE CBillingDetail (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    OrdProductId TEXT
);

CREATE TABLE CCalcCodes (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CalcCode TEXT COLLATE NOCASE
);

CREATE TABLE CCalendarSchedule (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CalendarScheduleGuid TEXT
);

CREATE TABLE CCalendarScheduleDetail (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CalendarScheduleGuid TEXT
);

CREATE TABLE CCalendarScheduleMove (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CalendarScheduleMoveGuid TEXT
);

CREATE TABLE CCheckAttribute (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CompanyLevel TEXT
);

CREATE TABLE CCheckAttributeDetail (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Company TEXT
);

CREATE TABLE CChildEnumFilter (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CFEGuid TEXT
);

CREATE TABLE CCodeGroup (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Guid TEXT
);

CREATE TABLE CCodeGroupDetail (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Company TEXT,
    OptionValue TEXT
);

CREATE TABLE CDed (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    DedCode TEXT COLLATE NOCASE,
    DedType TEXT
);

CREATE TABLE CDept1 (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Dept1 TEXT,
    Description TEXT,
    Active TEXT
);

CREATE TABLE CDept2 (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Dept2 TEXT,
    Description TEXT,
    Active TEXT
);

CREATE TABLE CDept3 (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Dept3 TEXT,
    Description TEXT,
    Active TEXT
);

CREATE TABLE CDept4 (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Dept4 TEXT,
    Description TEXT,
    Active TEXT
);

CREATE TABLE CDept5 (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Dept5 TEXT,
    Description TEXT,
    Active TEXT
);

CREATE TABLE CEEOClass (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    EEOClass TEXT
);

CREATE TABLE CEarn (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    EarnCode TEXT,
    ExcludeACA TEXT,
    EarnType TEXT
);

CREATE TABLE CEmpFilter (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    "Filter" TEXT
);

CREATE TABLE CEmpStatus (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    EmpStatus TEXT,
    StatusType TEXT
);

CREATE TABLE CEmpType (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    EmployeeType TEXT,
    BaseEmpType TEXT
);

CREATE TABLE CEthnicity (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    EthnicType TEXT
);

CREATE TABLE CEventCodes (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Eventcode TEXT
);

CREATE TABLE CForm1099Setup (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Id TEXT
);

CREATE TABLE CForm1099SetupDetail (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    BoxNumberType TEXT,
    Id TEXT
);

CREATE TABLE CFreq (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    FreqCode TEXT,
    BaseFrequency TEXT
);

CREATE TABLE CGLAccounts (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Account TEXT
);

CREATE TABLE CGLRules (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    LaborDistRule TEXT
);

CREATE TABLE CGeoPref (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    GeoCode TEXT
);

CREATE TABLE CInsPlan (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CompanyCoveragePeriodMonthDay TEXT,
    Icode TEXT COLLATE NOCASE,
    StartDate TEXT,
    EndDate TEXT,
    Allow125 TEXT,
    InsPlanID TEXT,
    InsType TEXT,
    MinCostPlan TEXT NOT NULL DEFAULT '',
    ContributionReducesPremium TEXT,
    AffordabilityCalcMethod TEXT,
    CoverageStartCode TEXT,
    CoverageEndCode TEXT,
    SelfCovered TEXT,
    SpousePremiumDesc TEXT NOT NULL DEFAULT '',
    ChildPremiumDesc TEXT,
    FamilyPremiumDesc TEXT,
    OfferCode TEXT,
    OfferQualifying TEXT,
    OfferPercent TEXT,
    OfferTransition TEXT,
    OfferQOTransition TEXT,
    MeetsMinimumEssentialCoverage TEXT,
    MeetsMinimumValue TEXT,
    SelfCoverageOption TEXT,
    AgentName TEXT,
    AgentAddress1 TEXT,
    AgentAddress2 TEXT,
    AgentCity TEXT,
    AgentState TEXT,
    AgentZip TEXT,
    ContactPhone TEXT
);

CREATE TABLE CInsPlanRate (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Description TEXT,
    InsPlanID TEXT,
    MinAge TEXT NOT NULL DEFAULT '0',
    Employee TEXT
);

CREATE TABLE CInterviewType (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Type TEXT
);

CREATE TABLE CJEntries (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    GroupName TEXT,
    TaxCode TEXT,
    Type TEXT,
    Amount NUMERIC
);

CREATE TABLE CJob (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    JobCode TEXT
);

CREATE TABLE CLookup (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Type TEXT
);

CREATE TABLE CMiscCheckHist (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT
);

CREATE TABLE CNotes (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CompanyLevel TEXT
);

CREATE TABLE CPayGrades (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    PayLevel TEXT
);

CREATE TABLE CPayGroups (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    PayGroup TEXT
);

CREATE TABLE CPayrollGroup (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Guid TEXT
);

CREATE TABLE CPosition (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Position TEXT COLLATE NOCASE,
    Title TEXT,
    EligibilityCode TEXT COLLATE NOCASE
);

CREATE TABLE CRaiseReasons (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    RaiseReason TEXT
);

CREATE TABLE CRateCodes (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    RateCode TEXT
);

CREATE TABLE CRefTypes (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    ReferenceType TEXT
);

CREATE TABLE CReviewCodes (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Code TEXT
);

CREATE TABLE CScripting (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Event TEXT
);

CREATE TABLE CService (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Service TEXT,
    ServiceGroup TEXT,
    ServiceLevel TEXT,
    StartDate TEXT,
    EndDate TEXT
);

CREATE TABLE CShiftCodes (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    ShiftCode TEXT
);

CREATE TABLE CSkillCodes (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Skillcode TEXT
);

CREATE TABLE CSupervisors (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Supervisor TEXT
);

CREATE TABLE CTaxFiling (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    DBA TEXT
);

CREATE TABLE CTaxFilingConfig (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    EIN TEXT
);

CREATE TABLE CTaxForm (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT
);

CREATE TABLE CTaxLiability (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CheckDate TEXT,
    TaxCode TEXT,
    WeekEnding TEXT,
    Amount NUMERIC,
    Wages NUMERIC
);

CREATE TABLE CTermReasons (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    TermReason TEXT
);

CREATE TABLE CTestCodes (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    TestName TEXT
);

CREATE TABLE CTransfer (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Transfercode TEXT
);

CREATE TABLE CUnions (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    UnionCode TEXT,
    HealthInsuranceOffered TEXT
);

CREATE TABLE CUserPreferences (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    UserName TEXT
);

CREATE TABLE CWCCodes (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    WCCode TEXT
);

CREATE TABLE CWCRates (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    RateTableId TEXT,
    State TEXT
);

CREATE TABLE E401k (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Id TEXT
);

CREATE TABLE EAutoPay (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    EmployeeGuid TEXT,
    Guid TEXT,
    Id TEXT
);

CREATE TABLE ECheckAttribute (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    EmployeeGuid TEXT,
    Id TEXT
);

CREATE TABLE EDed (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Id TEXT,
    Amount NUMERIC,
    StartDate TEXT,
    EndDate TEXT,
    Dcode TEXT COLLATE NOCASE,
    AnnualMaximum TEXT,
    Arrear TEXT,
    CalcCode TEXT COLLATE NOCASE,
    Goal TEXT,
    LastDate TEXT,
    Maximum TEXT,
    Minimum TEXT,
    MiscInfo TEXT,
    PaidTowardsGoal TEXT,
    Rate TEXT,
    Units TEXT
);

CREATE TABLE EDep (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    BankName TEXT,
    EmployeeGuid TEXT,
    Id TEXT,
    DependentID TEXT COLLATE NOCASE,
    einsID TEXT COLLATE NOCASE,
    Address1 TEXT,
    Address2 TEXT,
    Beneficiary TEXT,
    BirthDate TEXT,
    City TEXT,
    Country TEXT,
    Dependent TEXT,
    EndDate TEXT,
    FirstName TEXT,
    Handicapped TEXT,
    LastName TEXT,
    MiddleName TEXT,
    Relationship TEXT,
    Sex TEXT,
    Smoker TEXT,
    Ssn TEXT,
    StartDate TEXT,
    State TEXT,
    StudentStatus TEXT,
    Telephone TEXT,
    Zip TEXT
);

CREATE TABLE EDept (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    DeptCode TEXT,
    Guid TEXT,
    Id TEXT
);

CREATE TABLE EDirDep (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Id TEXT,
    Priority TEXT,
    Account TEXT,
    Transit TEXT,
    StartDate TEXT,
    EndDate TEXT,
    Amount TEXT,
    AmountCode TEXT COLLATE NOCASE,
    Checking TEXT,
    ExcludeSpecial TEXT,
    NameOnAccount TEXT,
    PrenoteDate TEXT,
    Sequence TEXT
);

CREATE TABLE EEdu (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Institute TEXT,
    Id TEXT
);

CREATE TABLE EEmerg (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    EmpContact TEXT,
    Priority TEXT,
    Id TEXT,
    IsPrimaryContact TEXT,
    Name TEXT,
    Relationship TEXT,
    Address1 TEXT,
    Address2 TEXT,
    City TEXT,
    County TEXT,
    State TEXT,
    Zip TEXT,
    Country TEXT,
    HomePhone TEXT,
    WorkPhone TEXT,
    CellPhone TEXT,
    EmailAddress TEXT
);

CREATE TABLE EEvent (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    EventDate TEXT,
    EventGuid TEXT,
    Id TEXT
);

CREATE TABLE EFringe (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    ChkDescription TEXT,
    FringeCode TEXT,
    Id TEXT,
    StartDate TEXT,
    EndDate TEXT
);

CREATE TABLE EIns (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CoveragePeriodStartDateTime TEXT,
    EmployeeOtherInsuranceGuid TEXT,
    Id TEXT,
    Icode TEXT COLLATE NOCASE,
    StartDate TEXT,
    EndDate TEXT,
    EinsID TEXT COLLATE NOCASE,
    Arrear TEXT,
    BankAccount3rdParty TEXT,
    BankAccount3rdPartyER TEXT,
    BankTransit3rdParty TEXT,
    BankTransit3rdPartyER TEXT,
    CalculatedAnnualPremium TEXT,
    CalculatedContribution TEXT,
    CalculatedCoverage TEXT,
    CalculatedDeduction TEXT,
    CalculatedDeductionDate TEXT,
    CobraAdminFee TEXT,
    LastDate TEXT,
    LastPlanType TEXT,
    OvCoverageAmount TEXT,
    OvDedFreqCalc TEXT,
    OvDepPlan TEXT,
    OvERContribution TEXT,
    OvERContributionMax TEXT,
    OvPremiumAmount TEXT,
    Physician TEXT,
    PrenoteDate TEXT,
    Priority TEXT,
    S125 TEXT,
    IsCobra TEXT,
    OvPremium TEXT
);

CREATE TABLE EInsCoveredDep (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Id TEXT,
    EinsID TEXT COLLATE NOCASE,
    DependentID TEXT COLLATE NOCASE,
    StartDate TEXT,
    EndDate TEXT
);

CREATE TABLE ELaborDist (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    FringeCode TEXT,
    Id TEXT,
    CheckDate TEXT,
    CheckNumber TEXT,
    Type TEXT,
    TaxCode TEXT,
    Amount NUMERIC,
    Wages NUMERIC
);

CREATE TABLE EPayEntry (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Id TEXT
);

CREATE TABLE EPayEntryDetail (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Id TEXT
);

CREATE TABLE EPayHist (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Id TEXT,
    CheckDate TEXT,
    CheckNumber TEXT,
    Gross NUMERIC,
    Net NUMERIC
);

CREATE TABLE EPayHistDetail (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CheckDate TEXT,
    FringeCode TEXT,
    TaxCode TEXT,
    Type TEXT,
    Id TEXT,
    CheckNumber TEXT,
    Amount NUMERIC,
    Wages NUMERIC
);

CREATE TABLE EPayManual (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT
);

CREATE TABLE EPayManualDetail (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT
);

CREATE TABLE EPayPrecalc (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT
);

CREATE TABLE EPayPrecalcDetail (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT
);

CREATE TABLE EPicture (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Guid TEXT,
    Id TEXT
);

CREATE TABLE EPrevEmpl (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    PrevGuid TEXT,
    Id TEXT
);

CREATE TABLE ERate (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Id TEXT,
    RateCode TEXT,
    Rate NUMERIC,
    StartDate TEXT,
    EndDate TEXT,
    Salary TEXT,
    RatePer TEXT,
    "Union" TEXT
);

CREATE TABLE EReview (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Barcode TEXT,
    Id TEXT
);

CREATE TABLE ESkill (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Skillcode TEXT,
    Id TEXT
);

CREATE TABLE ETax (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Id TEXT,
    Filing TEXT COLLATE NOCASE,
    FilingStatus TEXT,
    StartDate TEXT,
    EndDate TEXT,
    AdditionalAmount TEXT,
    AdditionalPercentage TEXT,
    AddlDeductions TEXT,
    AddlIncome TEXT,
    Exemptions TEXT,
    Exemptions2 TEXT,
    Exemptions3 TEXT,
    OverrideTaxCalc TEXT,
    RelatedEETax TEXT,
    RelatedERTax TEXT,
    TaxCredits TEXT
);

CREATE TABLE EWorkComp (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Id TEXT
);

CREATE TABLE LScheduleBatchPayrollGroup (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CScheduleBatchGuid TEXT
);

CREATE TABLE RPhysicalReport (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    PhysicalReportId TEXT,
    Report TEXT,
    ReportTypeID TEXT,
    Label TEXT
);

CREATE TABLE RProperty (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Tag TEXT,
    Value TEXT,
    NodeID TEXT
);

CREATE TABLE RRWField (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    ReportFieldId TEXT,
    ReportId TEXT,
    ReportWriterID TEXT,
    ReportWriterFieldID TEXT
);

CREATE TABLE RRWFilter (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Expression TEXT,
    FilterId TEXT,
    ReportWriterID TEXT,
    ReportWriterFilterID TEXT
);

CREATE TABLE RRWReport (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    ReportId TEXT,
    ReportNumber TEXT,
    ReportWriterID TEXT
);

CREATE TABLE RRWSort (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    ReportId TEXT,
    SortId TEXT,
    ReportWriterID TEXT,
    ReportWriterSortID TEXT
);

CREATE TABLE SBankAccount (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    AccountId TEXT,
    Description TEXT
);

CREATE TABLE SBankAccountDetail (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    AccountId TEXT
);

CREATE TABLE SInvoiceDetail (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    BatchNumber TEXT,
    Skills TEXT
);

CREATE TABLE SInvoices (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    PayrollGroup TEXT,
    UserName TEXT
);

CREATE TABLE SRole (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Company TEXT,
    RoleName TEXT
);

CREATE TABLE SRoleRule (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    RoleGuid TEXT,
    RuleGuid TEXT
);

CREATE TABLE SRoleRuleCondition (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    RoleRuleGuid TEXT,
    RuleConditionGuid TEXT
);

CREATE TABLE STaxFormProcess (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    PayGroup TEXT
);

CREATE TABLE SUserRule (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Company TEXT,
    UserId TEXT
);

CREATE TABLE SUserRuleCondition (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    UserRuleId TEXT,
    Value TEXT
);

-- Requested changes of an employee's field (FieldName: an EInfo column), applied by
-- FutureChanges.Net from EffectiveDate on while the field still holds PriorValue.
CREATE TABLE EmployeeFutureChanges (
    Co TEXT NOT NULL COLLATE NOCASE,
    Id TEXT NOT NULL,
    FieldName TEXT NOT NULL,
    FieldValue TEXT,
    PriorValue TEXT,
    EffectiveDate DATETIME NOT NULL,
    RequestComplete TEXT NOT NULL DEFAULT '0',
    RequestUser TEXT,
    LastChange DATETIME,
    LastChangeUser TEXT
);

CREATE TABLE STaxTask (
    TaskCode TEXT PRIMARY KEY COLLATE NOCASE
);

CREATE TABLE STaxTaskSched (
    TaskCode TEXT NOT NULL COLLATE NOCASE,
    TaxFormSchedId TEXT NOT NULL COLLATE NOCASE,
    EffectiveDate TEXT NOT NULL
);

-- DoesFormApplyQuery: SQL with parameters @Co, @BeginDate, @EndDate; empty for always.
CREATE TABLE STaxTaskSchedForm (
    TaxFormSchedId TEXT NOT NULL COLLATE NOCASE,
    FormCode TEXT NOT NULL COLLATE NOCASE,
    DoesFormApplyQuery TEXT
);

CREATE TABLE STaxFormDef (
    FormCode TEXT PRIMARY KEY COLLATE NOCASE,
    FormName1 TEXT,
    FormName2 TEXT,
    Landscape TEXT,
    MultiPage TEXT,
    MaxEmps TEXT
);

CREATE TABLE STaxFormField (
    FormCode TEXT NOT NULL COLLATE NOCASE,
    FieldCode TEXT NOT NULL,
    FormFieldName TEXT,
    FormatMask TEXT
);

CREATE TABLE CompanyTaxFormData (
    Co TEXT NOT NULL COLLATE NOCASE,
    TaskCode TEXT NOT NULL COLLATE NOCASE,
    PeriodEnd TEXT NOT NULL,
    Employee TEXT,
    FieldCode TEXT NOT NULL,
    FieldValue TEXT,
    SpecialWage TEXT
);

-- File imports (FileImport.Net, DataImport.Net): the import types and schedules with their column
-- configurations, the file logs, and the employee and company records that the imports read and write.

CREATE TABLE SFileImportType (
    SFileImportTypeID TEXT COLLATE NOCASE,
    Code TEXT COLLATE NOCASE,
    Description TEXT,
    SFileImportEntityTypeID TEXT COLLATE NOCASE
);

CREATE TABLE SFileImportEntityType (
    SFileImportEntityTypeID TEXT COLLATE NOCASE,
    EntityName TEXT
);

CREATE TABLE SFileImportColumnMapping (
    SFileImportColumnMappingID TEXT COLLATE NOCASE,
    Code TEXT COLLATE NOCASE,
    Description TEXT,
    SFileImportTypeID TEXT COLLATE NOCASE,
    FileFormat TEXT,
    Delimiter TEXT,
    HasFieldsEnclosedInQuotes TEXT,
    GetColumnNamesFromHeader TEXT,
    SkipNumberOfLines TEXT,
    RequiredColumns TEXT
);

CREATE TABLE SFileImportColumnMappingDetail (
    SFileImportColumnMappingID TEXT COLLATE NOCASE,
    ColumnName TEXT,
    ColumnSequence TEXT,
    EntityField TEXT,
    EntityCode TEXT COLLATE NOCASE,
    SFileImportColumnTypeID TEXT COLLATE NOCASE,
    SFileImportTransformTypeID TEXT COLLATE NOCASE
);

CREATE TABLE SFileImportColumnType (
    SFileImportColumnTypeID TEXT COLLATE NOCASE,
    Code TEXT COLLATE NOCASE,
    IsCoLookup TEXT,
    IsEeLookup TEXT,
    IsItemLookup TEXT,
    IsPivot TEXT,
    IsData TEXT,
    DoNotImport TEXT
);

CREATE TABLE SFileImportCodeMapping (
    SFileImportColumnMappingID TEXT COLLATE NOCASE,
    EntityField TEXT,
    FileCode TEXT COLLATE NOCASE,
    MappedValue TEXT
);

CREATE TABLE SFileImportTransformType (
    SFileImportTransformTypeID TEXT COLLATE NOCASE,
    Code TEXT COLLATE NOCASE,
    Pattern TEXT,
    Replacement TEXT
);

CREATE TABLE SFileImportSchedule (
    SFileImportScheduleID TEXT COLLATE NOCASE,
    SFileImportTypeID TEXT COLLATE NOCASE,
    SFileImportColumnMappingID TEXT COLLATE NOCASE,
    Co TEXT COLLATE NOCASE,
    Description TEXT,
    Active TEXT,
    NextImportDate TEXT,
    ImportPath TEXT,
    FileNamePattern TEXT,
    ArchivePath TEXT,
    EndDateMethod TEXT,
    EndDateValue TEXT,
    IsReplacementFile TEXT,
    SendEmailSummaryTo TEXT,
    LastFile TEXT,
    LastDate TEXT,
    LastStatus TEXT,
    Guidfield TEXT
);

CREATE TABLE CFileImportLog (
    Co TEXT COLLATE NOCASE,
    Code TEXT COLLATE NOCASE,
    Description TEXT,
    FileName TEXT,
    ImportDate TEXT,
    JobId TEXT,
    ErrorLog TEXT,
    Summary TEXT,
    Guidfield TEXT
);

CREATE TABLE CNewHireWizardPref (
    Co TEXT COLLATE NOCASE
);

CREATE TABLE CNewHireWizardPrefField (
    Co TEXT COLLATE NOCASE,
    Section TEXT,
    FieldName TEXT,
    Required TEXT,
    DefaultValue TEXT
);

CREATE TABLE EDisability (
    Co TEXT COLLATE NOCASE,
    ID TEXT COLLATE NOCASE,
    DisabilityCode TEXT COLLATE NOCASE,
    DisclosureDate TEXT,
    Notes TEXT,
    Guidfield TEXT
);

CREATE TABLE EVeteranStatus (
    Co TEXT COLLATE NOCASE,
    Id TEXT COLLATE NOCASE,
    VeteranCode TEXT COLLATE NOCASE,
    ServiceBranch TEXT,
    ServiceCategory TEXT,
    ActiveDuty TEXT,
    DischargeDate TEXT,
    ServiceRelatedDisability TEXT,
    Guidfield TEXT
);

CREATE TABLE SGenders (
    Gender TEXT
);

CREATE TABLE STaxCodeDetails (
    Tcode TEXT COLLATE NOCASE,
    StartDate TEXT,
    EndDate TEXT,
    FilingStatuses TEXT,
    UseExemptions1 TEXT,
    UseExemptions2 TEXT
);

CREATE TABLE SVeteranCodes (
    VeteranCode TEXT COLLATE NOCASE
);

CREATE TABLE SVeteranServiceCategory (
    ServiceCategoryCode TEXT COLLATE NOCASE
);

-- ACA: the companies' settings, employees' YTD and type history, and the affordability,
-- coverage and form rows the ACA jobs write. Flags are stored as 'True'/'False'.
CREATE TABLE SCompanySet (
    CompanySet TEXT NOT NULL COLLATE NOCASE,
    Co TEXT NOT NULL COLLATE NOCASE
);

CREATE TABLE CAffordableCareAct (
    Co TEXT PRIMARY KEY COLLATE NOCASE,
    OfferMethod TEXT,
    AffordabilityCalcMethod TEXT,
    AffordabilityCalcFreq TEXT,
    FTECalcType TEXT,
    OfferQualifying TEXT,
    OfferPercent TEXT,
    OfferTransition TEXT,
    OfferQOTransition TEXT,
    MemberOfAggregateGroup TEXT,
    AuthoritativeTransmitter TEXT,
    PrintBlank1095Page2 TEXT,
    FormsDeliveryMethod TEXT
);

CREATE TABLE CAffordableCareActSetup (
    Co TEXT PRIMARY KEY COLLATE NOCASE,
    InitialMeasurementPeriodMonths TEXT,
    InitialAdminPeriodMonths TEXT
);

CREATE TABLE SEmpType (
    EmpTypeCode TEXT PRIMARY KEY COLLATE NOCASE,
    IsFullTime TEXT,
    AcaType TEXT
);

CREATE TABLE EInfoEmpTypeHistory (
    Co TEXT NOT NULL COLLATE NOCASE,
    Id TEXT NOT NULL,
    EmpType TEXT,
    StartDate TEXT,
    EndDate TEXT
);

-- Year-to-date totals of an earning (Det E), deduction (D) or tax (T), with each month's hours
-- and taxable wages.
CREATE TABLE EYtd (
    Co TEXT NOT NULL COLLATE NOCASE,
    Id TEXT NOT NULL,
    Year TEXT NOT NULL,
    Det TEXT NOT NULL,
    DetCode TEXT NOT NULL,
    mhours1 TEXT,
    mhours2 TEXT,
    mhours3 TEXT,
    mhours4 TEXT,
    mhours5 TEXT,
    mhours6 TEXT,
    mhours7 TEXT,
    mhours8 TEXT,
    mhours9 TEXT,
    mhours10 TEXT,
    mhours11 TEXT,
    mhours12 TEXT,
    mtaxable1 TEXT,
    mtaxable2 TEXT,
    mtaxable3 TEXT,
    mtaxable4 TEXT,
    mtaxable5 TEXT,
    mtaxable6 TEXT,
    mtaxable7 TEXT,
    mtaxable8 TEXT,
    mtaxable9 TEXT,
    mtaxable10 TEXT,
    mtaxable11 TEXT,
    mtaxable12 TEXT
);

-- The employer's monthly contribution (Employee: to employee only) to a plan from MinAge on.
CREATE TABLE CInsPlanContribution (
    Co TEXT NOT NULL COLLATE NOCASE,
    InsPlanID TEXT NOT NULL,
    MinAge TEXT NOT NULL DEFAULT '0',
    Employee TEXT
);

CREATE TABLE EmployeeACAAffordability (
    Co TEXT NOT NULL COLLATE NOCASE,
    Id TEXT NOT NULL,
    Year TEXT NOT NULL,
    Month TEXT NOT NULL,
    AllowRecalc TEXT NOT NULL DEFAULT 'True',
    PayPeriods TEXT,
    GrossPay TEXT,
    HoursWorked TEXT,
    FITW_Wages TEXT,
    OfferedInsurance TEXT,
    DeclinedCoverage TEXT,
    ThirdPartyInsuranceOffered TEXT,
    ThirdPartyInsuranceSource TEXT,
    ActCoverageCode TEXT,
    ActCoverageCost TEXT,
    ActCoverageLevel TEXT,
    MinCoverageCode TEXT,
    MinCoverageCost TEXT,
    CalcMethod TEXT NOT NULL DEFAULT '',
    IsAffordable TEXT,
    AffordabilityNote TEXT,
    IsFTE TEXT,
    FTENote TEXT,
    Exclude TEXT,
    ExcludeCode TEXT,
    ExcludeNote TEXT
);

-- An employee's yearly coverage: per month N its offer code, cost, safe-harbor code,
-- self-insured flag and whether the calculation may rewrite it.
CREATE TABLE EmployeeACACoverage (
    Co TEXT NOT NULL COLLATE NOCASE,
    Id TEXT NOT NULL,
    Year TEXT NOT NULL,
    CoverageGuid TEXT,
    IsCorrection TEXT NOT NULL DEFAULT 'False',
    SubmissionID TEXT,
    RecordID TEXT,
    StateSubmissionID TEXT,
    StateRecordID TEXT,
    AllowRecalc TEXT NOT NULL DEFAULT 'True',
    AllowRecalc1 TEXT NOT NULL DEFAULT 'True',
    AllowRecalc2 TEXT NOT NULL DEFAULT 'True',
    AllowRecalc3 TEXT NOT NULL DEFAULT 'True',
    AllowRecalc4 TEXT NOT NULL DEFAULT 'True',
    AllowRecalc5 TEXT NOT NULL DEFAULT 'True',
    AllowRecalc6 TEXT NOT NULL DEFAULT 'True',
    AllowRecalc7 TEXT NOT NULL DEFAULT 'True',
    AllowRecalc8 TEXT NOT NULL DEFAULT 'True',
    AllowRecalc9 TEXT NOT NULL DEFAULT 'True',
    AllowRecalc10 TEXT NOT NULL DEFAULT 'True',
    AllowRecalc11 TEXT NOT NULL DEFAULT 'True',
    AllowRecalc12 TEXT NOT NULL DEFAULT 'True',
    Month1CoverageCode TEXT, Month1Cost TEXT, Month1SafeHarborCode TEXT, SelfInsured1 TEXT,
    Month2CoverageCode TEXT, Month2Cost TEXT, Month2SafeHarborCode TEXT, SelfInsured2 TEXT,
    Month3CoverageCode TEXT, Month3Cost TEXT, Month3SafeHarborCode TEXT, SelfInsured3 TEXT,
    Month4CoverageCode TEXT, Month4Cost TEXT, Month4SafeHarborCode TEXT, SelfInsured4 TEXT,
    Month5CoverageCode TEXT, Month5Cost TEXT, Month5SafeHarborCode TEXT, SelfInsured5 TEXT,
    Month6CoverageCode TEXT, Month6Cost TEXT, Month6SafeHarborCode TEXT, SelfInsured6 TEXT,
    Month7CoverageCode TEXT, Month7Cost TEXT, Month7SafeHarborCode TEXT, SelfInsured7 TEXT,
    Month8CoverageCode TEXT, Month8Cost TEXT, Month8SafeHarborCode TEXT, SelfInsured8 TEXT,
    Month9CoverageCode TEXT, Month9Cost TEXT, Month9SafeHarborCode TEXT, SelfInsured9 TEXT,
    Month10CoverageCode TEXT, Month10Cost TEXT, Month10SafeHarborCode TEXT, SelfInsured10 TEXT,
    Month11CoverageCode TEXT, Month11Cost TEXT, Month11SafeHarborCode TEXT, SelfInsured11 TEXT,
    Month12CoverageCode TEXT, Month12Cost TEXT, Month12SafeHarborCode TEXT, SelfInsured12 TEXT
);

CREATE TABLE EmployeeACACoverageDependents (
    Co TEXT NOT NULL COLLATE NOCASE,
    Id TEXT NOT NULL,
    CoverageGuid TEXT,
    DependentID TEXT NOT NULL,
    FirstName TEXT,
    LastName TEXT,
    BirthDate TEXT,
    Ssn TEXT,
    Month1 TEXT,
    Month2 TEXT,
    Month3 TEXT,
    Month4 TEXT,
    Month5 TEXT,
    Month6 TEXT,
    Month7 TEXT,
    Month8 TEXT,
    Month9 TEXT,
    Month10 TEXT,
    Month11 TEXT,
    Month12 TEXT
);

CREATE TABLE CAffordableCareActForm (
    Co TEXT NOT NULL COLLATE NOCASE,
    Guidfield TEXT COLLATE NOCASE,
    PeriodEnd TEXT,
    IsCorrection TEXT NOT NULL DEFAULT 'False',
    AllowRecalc TEXT NOT NULL DEFAULT 'True',
    FormCode TEXT,
    FTECount TEXT,
    AggregateGroup TEXT,
    Name TEXT,
    Ein TEXT,
    Address1 TEXT,
    Address2 TEXT,
    City TEXT,
    State TEXT,
    Zip TEXT,
    CalculationDate TEXT,
    CorrectionSequence TEXT,
    PrintDate TEXT,
    PublishDate TEXT
);

-- The company ACA form (with its employees' form) for a range of full-time employee counts.
CREATE TABLE SAffordableCareActFormOptions (
    FormCode TEXT NOT NULL,
    EmployeeFormCode TEXT,
    MinFTE TEXT,
    MaxFTE TEXT,
    StartDate TEXT,
    EndDate TEXT
);

CREATE TABLE CompanyTaxFormSettings (
    Co TEXT NOT NULL COLLATE NOCASE,
    TaxForm TEXT NOT NULL,
    FormAddressGuid TEXT,
    MailingAddressGuid TEXT,
    SkipElectedOnlineEmployees TEXT
);

-- ACA forms: the members of a company's aggregated ALE group, its contacts (Attributes: what
-- each is for, comma separated, such as ACA), the employees' kiosk choices, the tax preparers
-- and the page forms (STaxFormDef) of each year's 1094 and 1095.
CREATE TABLE CAffordableCareActALEMembers (
    Co TEXT NOT NULL COLLATE NOCASE,
    CompanyCode TEXT COLLATE NOCASE,
    Name TEXT,
    EIN TEXT
);

CREATE TABLE EmployeeKioskElectionSettings (
    Co TEXT NOT NULL COLLATE NOCASE,
    Id TEXT NOT NULL,
    OnlineAcaForms TEXT
);

CREATE TABLE STaxPrepInfo (
    PreparerCode TEXT PRIMARY KEY COLLATE NOCASE,
    TCC TEXT,
    Reserved2 TEXT,
    TransmitterName TEXT,
    TransmitterEIN TEXT,
    TransmitterAddress TEXT,
    TransmitterAddress2 TEXT,
    TransmitterCity TEXT,
    TransmitterState TEXT,
    TransmitterZip TEXT,
    TransmitterPhone TEXT,
    TransmitterContact TEXT,
    TransmitterTitle TEXT,
    PreparerPhone TEXT,
    PreparerSigFile TEXT
);

CREATE TABLE SAffordableCareActFormOptionDetails (
    BaseFormCode TEXT NOT NULL COLLATE NOCASE,
    FormCode TEXT NOT NULL COLLATE NOCASE,
    BeginDate TEXT,
    EndDate TEXT,
    IsEmployeeForm INTEGER NOT NULL DEFAULT 0
);

-- An eligibility rule: employees with ServiceDays days of service become eligible for its
-- EligibilityType (401K, HealthInsurance, Position, Accrual, Benefits).
CREATE TABLE CEmployeeEligibility (
    Co TEXT NOT NULL COLLATE NOCASE,
    Name TEXT NOT NULL COLLATE NOCASE,
    EligibilityType TEXT,
    ServiceDays INTEGER,
    EvaluateBeforeCheckCalc TEXT,
    EvaluateAfterCheckCalc TEXT,
    EvaluationFrequency TEXT,
    LastCheck TEXT,
    StartDateOption TEXT,
    EndDateOption TEXT,
    CanRemoveEligibilityStatus TEXT,
    GuidField TEXT COLLATE NOCASE DEFAULT (lower(hex(randomblob(16)))),
    PRIMARY KEY (Co, Name)
);

CREATE TABLE EmployeePositionHistory (
    Co TEXT COLLATE NOCASE,
    Id TEXT COLLATE NOCASE,
    PositionCode TEXT,
    Title TEXT,
    EffectiveDate TEXT,
    StartDate TEXT,
    EndDate TEXT,
    Guidfield TEXT COLLATE NOCASE
);

CREATE TABLE CBenefitPackage (
    Co TEXT NOT NULL COLLATE NOCASE,
    PackageName TEXT NOT NULL COLLATE NOCASE,
    StartDate TEXT,
    EndDate TEXT,
    EligibilityCode TEXT COLLATE NOCASE,
    PRIMARY KEY (Co, PackageName)
);

-- ItemDet: I insurance, D deduction, E fringe earning.
CREATE TABLE CBenefitPackageDetail (
    Co TEXT NOT NULL COLLATE NOCASE,
    PackageName TEXT NOT NULL COLLATE NOCASE,
    ItemDet TEXT,
    ItemCode TEXT,
    Require401kEligibility TEXT,
    RequireHealthInsuranceEligibility TEXT
);

CREATE TABLE EBenefitPackageStatus (
    Co TEXT COLLATE NOCASE,
    Id TEXT COLLATE NOCASE,
    BenefitPackage TEXT,
    StartDate TEXT,
    EndDate TEXT,
    DateOffered TEXT,
    PackageGuid TEXT COLLATE NOCASE
);

CREATE TABLE EBenefitPackageStatusDetail (
    Co TEXT COLLATE NOCASE,
    Id TEXT COLLATE NOCASE,
    PackageGuid TEXT COLLATE NOCASE,
    ItemDet TEXT,
    ItemCode TEXT,
    ItemSubCode TEXT,
    CurrentStatus TEXT,
    StatusDate TEXT,
    EventType TEXT,
    Guidfield TEXT COLLATE NOCASE
);
