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
    Description TEXT,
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
