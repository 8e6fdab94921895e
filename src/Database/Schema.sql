-- The tables the job processors use, for the SQLite database that stands in for SQL Server.
-- The runner applies this file to a database that has no tables.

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
    CalendarId TEXT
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
    CheckDate TEXT,
    Process TEXT,
    Status TEXT
);

CREATE TABLE CCalendarDetail (
    CalendarId TEXT COLLATE NOCASE,
    Status TEXT
);

CREATE TABLE SUsers (
    UserName TEXT PRIMARY KEY COLLATE NOCASE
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
