/*
 * Runs the employee rate import end to end against the test database. The constructor seeds one
 * company, its rate codes, an import type with its CSV column mapping, and schedule FI1. Each job
 * test writes rates.csv into the import folder, queues a FileImport.Net or DataImport.Net job and
 * drains the queue with RunQueue. It then reads the outcome from ERate through Rate, from the
 * schedule's LastStatus, from CFileImportLog, from the import and archive folders and from the
 * mail folder. The last two tests call GenericImport's validators and counters directly, without
 * the job runner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelleNex.JobProcessors.JobHelpers.DataImport;
using SelleNex.KYSSEntities.Entity;
using Xunit;

namespace SelleNex.JobProcessors.Tests
{
    public class DataImportTests : TestDatabase
    {
        /// <summary>
        /// The mapping reads its column names from the header row, so these names must match the
        /// ColumnName values seeded in SFileImportColumnMappingDetail.
        /// </summary>
        private const string Header = "co,id,ratecode,startdate,rate,rateper";

        /// <summary>
        /// The GUID makes the summary address unique to this test instance, so the mail search in
        /// the first test matches only mail sent for these schedules.
        /// </summary>
        private readonly string _mailTo = "payroll-" + Guid.NewGuid().ToString("N") + "@example.com";

        /// <summary>
        /// A company with employees 1 to 3, the rate codes REG and OT, an employeerate import of a
        /// CSV with a header (co, id, ratecode, startdate, rate, rateper) and its active schedule
        /// FI1 over the folders import and archive.
        /// </summary>
        public DataImportTests()
        {
            // Both folders are created before any schedule row points at them, so the import and
            // archive steps always find their paths.
            Directory.CreateDirectory(ImportFolder);
            Directory.CreateDirectory(ArchiveFolder);
            Execute(@"INSERT INTO CInfo (Co, Name, SbGroupID) VALUES ('C1', 'Acme', 'SB1');
                INSERT INTO SSbInfo (Id, NotificationEmail) VALUES ('SB1', 'bureau@example.com');
                INSERT INTO EInfo (Co, Id, HireDate) VALUES ('C1', '     1', '2020-01-06'), ('C1', '     2', '2021-03-01'), ('C1', '     3', '2022-05-02');
                INSERT INTO CRateCodes (Co, RateCode) VALUES ('C1', 'REG'), ('C1', 'OT');
                INSERT INTO SFileImportEntityType VALUES ('ET', 'ERate');
                INSERT INTO SFileImportType (SFileImportTypeID, Code, Description, SFileImportEntityTypeID) VALUES ('T1', 'employeerate', 'Rate', 'ET');
                INSERT INTO SFileImportColumnType (SFileImportColumnTypeID, Code, IsCoLookup, IsEeLookup, IsData) VALUES
                    ('CO', 'Company', '1', '0', '0'), ('EE', 'Employee', '0', '1', '0'), ('DATA', 'Data', '0', '0', '1'), ('HC', 'HardCode', '0', '0', '0');
                INSERT INTO SFileImportColumnMapping (SFileImportColumnMappingID, Code, SFileImportTypeID, FileFormat, Delimiter, GetColumnNamesFromHeader, RequiredColumns) VALUES
                    ('CM1', 'RATES', 'T1', 'csv', ',', '1', 'id,ratecode');
                INSERT INTO SFileImportColumnMappingDetail (SFileImportColumnMappingID, ColumnName, ColumnSequence, EntityField, SFileImportColumnTypeID) VALUES
                    ('CM1', 'co', '0', 'co', 'CO'), ('CM1', 'id', '1', 'id', 'EE'), ('CM1', 'ratecode', '2', 'ratecode', 'DATA'),
                    ('CM1', 'startdate', '3', 'startdate', 'DATA'), ('CM1', 'rate', '4', 'rate', 'DATA'), ('CM1', 'rateper', '5', 'rateper', 'DATA');");
            // An empty NextImportDate keeps FI1 due, which is why the FileImport job queues it
            // while LATER, dated tomorrow, is skipped.
            AddSchedule("FI1", "1", "");
        }

        private string ImportFolder => Path.Combine(Folder, "import");

        private string ArchiveFolder => Path.Combine(Folder, "archive");

        private void AddSchedule(string id, string active, string nextImportDate)
        {
            Execute(@"INSERT INTO SFileImportSchedule (SFileImportScheduleID, SFileImportTypeID, SFileImportColumnMappingID, Description, Active, NextImportDate,
                ImportPath, FileNamePattern, ArchivePath, SendEmailSummaryTo) VALUES (@id, 'T1', 'CM1', 'Weekly rates', @active, @next, @import, '*.csv', @archive, @to)",
                new Hashtable { { "id", id }, { "active", active }, { "next", nextImportDate }, { "import", ImportFolder }, { "archive", ArchiveFolder }, { "to", _mailTo } });
        }

        private string WriteFile(params string[] rows)
        {
            var path = Path.Combine(ImportFolder, "rates.csv");
            // Every file is written under the same name, rates.csv, which CFileImportLog lookups
            // and the "_rates.csv" archive check rely on.
            File.WriteAllLines(path, new[] { Header }.Concat(rows));
            return path;
        }

        private static string Rate(string id, string rateCode)
        {
            // Ids are stored left-padded to six characters (for example '     1'), so the id is
            // padded before lookup. The result reads as rate/start-end, and it is null when no row
            // exists, because of the ?. on the scalar.
            return Scalar("SELECT Rate || '/' || StartDate || '-' || EndDate FROM ERate WHERE Co = 'C1' AND Id = @id AND RateCode = @code",
                new Hashtable { { "id", id.PadLeft(6) }, { "code", rateCode } })?.ToString();
        }

        private static SJob[] Jobs(string jobClass)
        {
            // Jobs are fetched one row per query by OFFSET 0 to 9 and stop at the first null, so
            // at most ten jobs of a class are returned.
            return Enumerable.Range(0, 10).Select(i => Scalar("SELECT Job FROM SJob WHERE JobClass = @c ORDER BY rowid LIMIT 1 OFFSET " + i, new Hashtable { { "c", jobClass } }))
                .TakeWhile(j => j != null).Select(j => SJob.GetByIdentityField(j.ToString())).ToArray();
        }

        [Fact]
        public void FileImportQueuesDueSchedulesWhoseImportKeepsAFileWithABadRow()
        {
            // Only FI1 should be picked: LATER is not yet due and OFF is inactive, which is what
            // the Single() on DataImport jobs checks.
            AddSchedule("LATER", "1", DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"));
            AddSchedule("OFF", "0", "");
            // Employee 9 does not exist, so this third row fails while the first two are still
            // written.
            var file = WriteFile("C1,1,REG,12/01/2026,25.50,Hour", "C1,2,REG,12/01/2026,30,Hour", "C1,9,REG,12/01/2026,18,Hour");
            var job = SJob.QueueJob("", "FileImport.Net", new Hashtable(), "", "active");

            // RunQueue runs the FileImport job, which queues the DataImport job, and that job also
            // runs before the call returns, since its results are asserted next.
            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(job.Job).State);
            // The queued job carries the schedule id as its only property.
            Assert.Equal("FileImportID=FI1", Jobs("DataImport.Net").Single().Props);
            // The 25.50 in the file reads back as 25.5, and with no end date in the file the rate
            // stays open to 12/31/2100.
            Assert.Equal("25.5/12/01/2026-12/31/2100", Rate("1", "REG"));
            Assert.Equal("30/12/01/2026-12/31/2100", Rate("2", "REG"));
            Assert.Equal("Rate Items Added 2; Errors occurred!", SFileImportSchedule.GetByPrimaryKey("FI1").LastStatus);
            // The logged value is the padded id, showing that the lookup padded "9" to six
            // characters before it failed.
            Assert.Contains("Failed to locate employee by id!; Value:      9", Scalar("SELECT ErrorLog FROM CFileImportLog WHERE FileName = 'rates.csv'").ToString());
            // A file with a failed row stays in the import folder and is not archived, unlike the
            // clean run in the next test.
            Assert.True(File.Exists(file));
            Assert.Empty(Directory.GetFiles(ArchiveFolder));
            var mail = Directory.GetFiles(MailFolder, "*.eml").Select(File.ReadAllText).Single(m => m.Contains("To: " + _mailTo));
            Assert.Contains("Subject: File Import Job Summary", mail);
            Assert.Contains("Rate Items Added 2", mail);
        }

        [Fact]
        public void DataImportEndsTheRatesOfEmployeesMissingFromTheFileAndArchivesIt()
        {
            Execute("INSERT INTO ERate (Co, Id, RateCode, StartDate, EndDate, Rate) VALUES ('C1', '     3', 'REG', '01/01/2026', '12/31/2100', 20), ('C1', '     3', 'OT', '01/01/2026', '12/31/2100', 30)");
            // With the StaticDate method, rates of employees absent from the file are ended on
            // EndDateValue.
            Execute("UPDATE SFileImportSchedule SET EndDateMethod = 'StaticDate', EndDateValue = '11/30/2026'");
            WriteFile("C1,1,REG,12/01/2026,25.50,Hour", "C1,2,REG,12/01/2026,30,Hour");
            var job = SJob.QueueJob("", "DataImport.Net", new Hashtable { { "FileImportID", "FI1" } }, "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(job.Job).State);
            // Employee 3 is not in the file, so the REG rate is ended at 11/30/2026. OT stays open
            // because the file carries only REG rows.
            Assert.Equal("20/01/01/2026-11/30/2026", Rate("3", "REG"));
            Assert.Equal("30/01/01/2026-12/31/2100", Rate("3", "OT"));
            Assert.Equal("Rate Items Added 2, Rate Items Ended 1", SFileImportSchedule.GetByPrimaryKey("FI1").LastStatus);
            Assert.Empty(Directory.GetFiles(ImportFolder));
            // The archived copy gets a prefix before the original file name, so only the ending is
            // checked.
            Assert.EndsWith("_rates.csv", Directory.GetFiles(ArchiveFolder).Single());
        }

        [Fact]
        public void DataImportUpdatesTheAmountOfARateWithTheSameDates()
        {
            // This seeded row has the same start date as the file row, so the import changes its
            // amount and does not add a second dated row.
            Execute("INSERT INTO ERate (Co, Id, RateCode, StartDate, EndDate, Rate) VALUES ('C1', '     1', 'REG', '12/01/2026', '12/31/2100', 20)");
            WriteFile("C1,1,REG,12/01/2026,25.50,Hour");
            var job = SJob.QueueJob("", "DataImport.Net", new Hashtable { { "FileImportID", "FI1" } }, "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(job.Job).State);
            Assert.Equal("25.5/12/01/2026-12/31/2100", Rate("1", "REG"));
        }

        [Fact]
        public void DataImportAddsNoValueForAnUnknownTransform()
        {
            // The row comes out one value shorter, so the rate column reads the next value.
            Execute("UPDATE SFileImportColumnMappingDetail SET SFileImportTransformTypeID = 'NONE' WHERE ColumnName = 'rate'");
            WriteFile("C1,1,REG,12/01/2026,25.50,Hour");
            var job = SJob.QueueJob("", "DataImport.Net", new Hashtable { { "FileImportID", "FI1" } }, "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            // A row whose value does not parse fails the whole job, and no rate is written for it.
            Assert.Equal("error", SJob.GetByIdentityField(job.Job).State);
            Assert.Null(Rate("1", "REG"));
            Assert.Contains("Value 'Hour' for 'rate' is not a valid number", Scalar("SELECT ErrorLog FROM CFileImportLog WHERE FileName = 'rates.csv'").ToString());
        }

        [Fact]
        public void DataImportOfAnUnknownScheduleFails()
        {
            var job = SJob.QueueJob("", "DataImport.Net", new Hashtable { { "FileImportID", "NONE" } }, "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("error", SJob.GetByIdentityField(job.Job).State);
            Assert.Contains("Failed to load the SFileImportSchedule entity by primary key value: NONE.", SJobResults.GetByPrimaryKey(job.Job).ErrorLog);
        }

        [Fact]
        public void ValidatorsCheckRoutingNumbersDatesAndCodes()
        {
            var import = new GenericImport { FileImportSched = SFileImportSchedule.GetByPrimaryKey("FI1") };
            var validators = new GenericImport.Validators(import);
            var rateCodes = CRateCodes.GetList("C1");

            // Blank input passes. A changed final digit, the 50 prefix and a non-digit character
            // are each rejected.
            Assert.True(validators.TransitRoutingNumber("011000015"));
            Assert.True(validators.TransitRoutingNumber(" "));
            Assert.False(validators.TransitRoutingNumber("011000016"));
            Assert.False(validators.TransitRoutingNumber("500000005"));
            Assert.False(validators.TransitRoutingNumber("01100A015"));
            Assert.True(validators.IsValidDate("startdate", "12/31/2100"));
            Assert.False(validators.IsValidDate("startdate", "1/1/1899"));
            Assert.False(validators.IsValidDate("startdate", "someday"));
            // Rate code matching ignores case ("ot" matches OT), and an empty code is accepted.
            Assert.True(validators.RateCode("ot", rateCodes));
            Assert.True(validators.RateCode("", rateCodes));
            Assert.False(validators.RateCode("BONUS", rateCodes));
            // Six calls return false (three routing numbers, two dates, one rate code), and each
            // adds one error. The passing calls add none.
            Assert.Equal(6, import.FileImportSched.Errors.Count);
            Assert.Contains("Rate Code not found on company", import.FileImportSched.Errors.Last());
        }

        [Fact]
        public void EveryNameOfAnActionCountsAsAddedUpdatedOrEnded()
        {
            var import = new GenericImport { FileImportSched = new SFileImportSchedule() };
            var actions = new[]
            {
                SFileImportLogItem.ItemAction.Add, SFileImportLogItem.ItemAction.New, SFileImportLogItem.ItemAction.INSERT, SFileImportLogItem.ItemAction.CreateNewSuccess,
                SFileImportLogItem.ItemAction.U, SFileImportLogItem.ItemAction.Update, SFileImportLogItem.ItemAction.UPDATE, SFileImportLogItem.ItemAction.Change,
                SFileImportLogItem.ItemAction.E, SFileImportLogItem.ItemAction.Delete, SFileImportLogItem.ItemAction.ImportFaiure
            };

            foreach (var action in actions)
            {
                import.AddInfoMsg(new SFileImportLogItem(action, "C1", "     1", "Rate", "REG", "Rate", "20", "12/01/2026"));
            }
            import.AddError(SFileImportLogItem.ItemAction.INSERT, "     1", "C1", "REG", new List<string> { "no table" });

            // Eleven log items go in, and the expected 5/3/2 split fixes which action names each
            // counter takes. AddInfoMsg classification and this array must change together.
            Assert.Equal(new[] { 5, 3, 2 }, new[] { import.Added, import.Updated, import.Ended });
            // AddError records a message starting "Error adding" for an INSERT action.
            Assert.StartsWith("Error adding", import.FileImportSched.Errors.Single());
        }
    }
}
