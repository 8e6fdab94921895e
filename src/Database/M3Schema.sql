-- The tables of the other payroll system's database (M3) that CompanyImport.Net reads, for the
-- SQLite file that stands in for it (connection string M3). Each table has the columns of the
-- ReadyPay table of the same name that the import fills, less and plus those that
-- ReadyPayTableMapping names; M3 keeps a Pennsylvania local tax under one tax code with the
-- political subdivision in PSDCode.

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

CREATE TABLE CAccr (
    Co TEXT,
    Bcode TEXT,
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
    EligibilityCode TEXT
);

CREATE TABLE CAccrChart (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Factor NUMERIC,
    NumberOfMonths TEXT,
    Bcode TEXT,
    CarryOverMaximum REAL
);

CREATE TABLE CAgency (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Agency TEXT,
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
    CalcCode TEXT
);

CREATE TABLE CCalendar (
    CalendarId TEXT,
    Co TEXT,
    CheckDate TEXT,
    Process TEXT,
    Status TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CalendarGuid TEXT,
    BlockChecks TEXT,
    BlockReports TEXT,
    BlockAccruals TEXT,
    FullyBlockAccruals TEXT
);

CREATE TABLE CCalendarDetail (
    CalendarId TEXT,
    Status TEXT,
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CalendarGuid TEXT,
    DayBits TEXT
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
    DedCode TEXT,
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

CREATE TABLE CInfo (
    Co TEXT,
    Name TEXT,
    Guidfield TEXT,
    CalendarId TEXT,
    SbGroupID TEXT,
    DeliverySBGroupID TEXT,
    Csr1 TEXT,
    Csr2 TEXT,
    Contact1Email TEXT,
    Contact2Email TEXT,
    Contact3Email TEXT,
    VerifyPayroll TEXT,
    Ein TEXT,
    Dba TEXT,
    Status TEXT,
    ParentCompany TEXT,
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

CREATE TABLE CInsPlan (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CompanyCoveragePeriodMonthDay TEXT,
    Icode TEXT,
    StartDate TEXT,
    EndDate TEXT,
    Allow125 TEXT,
    InsPlanID TEXT,
    InsType TEXT,
    MinCostPlan TEXT,
    ContributionReducesPremium TEXT,
    AffordabilityCalcMethod TEXT,
    CoverageStartCode TEXT,
    CoverageEndCode TEXT,
    SelfCovered TEXT,
    SpousePremiumDesc TEXT,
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
    MinAge TEXT,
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

CREATE TABLE CPayrollNotes (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CompanyLevel TEXT
);

CREATE TABLE CPosition (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Position TEXT,
    Title TEXT,
    EligibilityCode TEXT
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

CREATE TABLE CTax (
    Co TEXT,
    Guidfield TEXT,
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
    Filing TEXT,
    Rate NUMERIC,
    PSDCode TEXT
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

CREATE TABLE EAccr (
    Guidfield TEXT,
    Co TEXT,
    Id TEXT,
    Bcode TEXT,
    StartDate TEXT,
    EndDate TEXT,
    ItemStatus TEXT,
    AvailableHours TEXT,
    AvailableDollars TEXT,
    ProbationHours TEXT,
    ProbationDollars TEXT,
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

CREATE TABLE EAccrHist (
    Guidfield TEXT,
    Co TEXT,
    Id TEXT,
    Bcode TEXT,
    Process TEXT,
    TransactionType TEXT,
    TransactionDate TEXT,
    Hours REAL,
    Dollars REAL,
    CheckSequence INTEGER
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
    Dcode TEXT,
    Amount NUMERIC,
    StartDate TEXT,
    EndDate TEXT,
    AnnualMaximum TEXT,
    Arrear TEXT,
    CalcCode TEXT,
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
    DependentID TEXT,
    einsID TEXT,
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
    AmountCode TEXT,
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

CREATE TABLE EInfo (
    Co TEXT,
    Id TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Photo TEXT,
    Suffix TEXT,
    FirstName TEXT,
    LastName TEXT,
    SSN TEXT,
    HireDate TEXT,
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
    SortField5 TEXT
);

CREATE TABLE EIns (
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    CoveragePeriodStartDateTime TEXT,
    EmployeeOtherInsuranceGuid TEXT,
    Id TEXT,
    Icode TEXT,
    StartDate TEXT,
    EndDate TEXT,
    EinsID TEXT,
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
    EinsID TEXT,
    DependentID TEXT,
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
    Filing TEXT,
    FilingStatus TEXT,
    StartDate TEXT,
    EndDate TEXT,
    PSDCode TEXT,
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

CREATE TABLE RReport (
    ReportID TEXT,
    Props TEXT,
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    ReportName TEXT,
    PhysicalReportID TEXT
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

CREATE TABLE SUsers (
    UserName TEXT,
    Email TEXT,
    UserType TEXT,
    Co TEXT,
    Guidfield TEXT,
    LastChange TEXT,
    LastChangeUser TEXT,
    Company TEXT,
    Title TEXT,
    MustChangePW TEXT
);

CREATE TABLE TNode (
    NodeID TEXT,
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
