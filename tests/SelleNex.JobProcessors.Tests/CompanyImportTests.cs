/*
 * Tests for importing a company from the M3 database into a new company: the whole
 * CompanyImport.Net job, its refusals, the column and code mapping of the converters, the MED-HI
 * split, and bulk insert error reporting. The constructor loads the M3 schema from the test output
 * folder into the "M3" connection and seeds source company M1. It also seeds template company T1
 * and a Temp path in the main database. RunImport queues the job with Props built from a key=value
 * string and runs the queue inline; assertions then read either database through Scalar, Count or
 * entity helpers.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using SelleNex.JobProcessors.JobHelpers.DataImport;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.MillenniumEntity;
using SelleNex.KYSSSQL;
using Xunit;

namespace SelleNex.JobProcessors.Tests
{
    /// <summary>
    /// Every test gets a freshly seeded M1 in M3 and T1 in the main database.
    /// </summary>
    public class CompanyImportTests : TestDatabase
    {
        public CompanyImportTests()
        {
            // The schema file is read from the Database folder beside the test binaries, so it
            // must be copied to the output directory.
            var schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "M3Schema.sql"));
            M3(schema);
            // Every M1 check has a MED detail row computed as Gross * 0.0145, with Gross as its
            // wages. PAEIT carries PSDCode 250101, which the import later adds to the filing code.
            M3(@"INSERT INTO CInfo (Co, Name, Guidfield, EIN, DeliveryAddress1, DeliveryCity, StartDate) VALUES ('M1', 'Millbrook Tools', 'g-m1', '12-3456789', '10 Main St', 'Erie', '2020-01-01');
                INSERT INTO CDept1 (Co, Dept1, Description) VALUES ('M1', '100', 'Shop'), ('M1', '200', 'Office');
                INSERT INTO CTax (Co, Filing, StartDate, EndDate, PSDCode) VALUES ('M1', 'FITW', '2020-01-01', '2100-12-31', NULL), ('M1', 'PAEIT', '2020-01-01', '2100-12-31', '250101');
                INSERT INTO EInfo (Co, Id, FirstName, LastName) VALUES ('M1', '1', 'Ann', 'Lee'), ('M1', '2', 'Bob', 'Kim');
                INSERT INTO ERate (Co, Id, RateCode, Rate) VALUES ('M1', '1', 'REG', 25), ('M1', '2', 'REG', 30);
                INSERT INTO EDed (Co, Id, Dcode, Amount) VALUES ('M1', '1', '401K', 50), ('M1', '2', 'MEDINS', 80);
                INSERT INTO ETax (Co, Id, Filing, StartDate, EndDate) VALUES ('M1', '1', 'FITW', '2026-01-01', ''), ('M1', '1', 'PAEIT', '2026-01-01', '');
                INSERT INTO EPayHist (Co, Id, CheckDate, CheckNumber, Gross) VALUES ('M1', '1', '2026-01-15', '1', 4000), ('M1', '2', '2026-02-15', '2', 5000), ('M1', '1', '2026-03-15', '3', 4000);
                INSERT INTO EPayHistDetail (Co, Id, CheckDate, CheckNumber, Type, TaxCode, Amount, Wages) SELECT Co, Id, CheckDate, CheckNumber, 'T', 'MED', Gross * 0.0145, Gross FROM EPayHist;");
            // The Temp path points at the test's own Folder, which is where the import writes its
            // detail file.
            Execute("INSERT INTO CInfo (Co, Name, Guidfield) VALUES ('T1', 'Template', 'g-t1'); INSERT INTO SPath (PathName, Path) VALUES ('Temp', @folder)", new Hashtable { { "folder", Folder } });
        }

        private static void M3(string sql)
        {
            // Runs the SQL on the "M3" named connection rather than the default one.
            CommonDataProvider.Instance.ExecuteQuery(sql, new Hashtable(), false, "M3");
        }

        private static SJob RunImport(string props)
        {
            // Splits on '&' and then '='; each part must have the form key=value, and a repeated
            // key makes ToDictionary throw.
            var values = props.Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]);
            var job = SJob.QueueJob("", "CompanyImport.Net", new Hashtable(values), "", "active");
            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);
            return SJob.GetByIdentityField(job.Job);
        }

        private static long Count(string sql)
        {
            // Convert.ToInt64 accepts whatever numeric type Scalar returns.
            return Convert.ToInt64(Scalar(sql));
        }

        [Fact]
        public void CompanyImportJobConvertsTheM3Company()
        {
            M3(@"UPDATE EInfo SET Address1 = '5 Oak Ln', BirthDate = '1980-05-01', LOSDate = '2019-07-15' WHERE Id = '1';
                INSERT INTO EDirDep (Co, Id, Priority, Account, Transit, Amount) VALUES ('M1', '1', '1', '998877', '031000053', '250');
                INSERT INTO EPayHistDetail (Co, Id, CheckDate, CheckNumber, Type, TaxCode, Amount, Wages) VALUES ('M1', '1', '2026-01-15', '1', 'T', 'PAEIT', 40, 4000);
                INSERT INTO CTaxLiability (Co, CheckDate, WeekEnding, TaxCode, Amount, Wages) VALUES ('M1', '2026-01-15', '2026-01-10', 'MED', 58, 4000)");
            // ImportPayHistory=1 also brings over pay history, detail and tax liability rows. The
            // second run below leaves it out.
            var job = RunImport("M3Co=M1&RPCo=N1&TemplateCompany=T1&ImportPayHistory=1");

            Assert.Equal("done", job.State);
            Assert.Equal("Millbrook Tools|12-3456789", Scalar("SELECT Name || '|' || EIN FROM CInfo WHERE Co = 'N1'"));
            Assert.Equal(2, Count("SELECT count(*) FROM CDept1 WHERE Co = 'N1'"));
            // The company PAEIT tax is imported twice: once plainly, and once with its PSD code
            // appended as PAEIT-250101.
            Assert.Equal(3, Count("SELECT count(*) FROM CTax WHERE Co = 'N1' AND Filing IN ('FITW', 'PAEIT', 'PAEIT-250101')"));
            Assert.Equal("Ann Lee,Bob Kim", string.Join(",", EInfo.GetEmployees("N1").Select(e => e.FirstName + " " + e.LastName)));
            Assert.Equal("1:25,2:30", Scalar("SELECT group_concat(Id || ':' || Rate) FROM (SELECT * FROM ERate WHERE Co = 'N1' ORDER BY Id)"));
            Assert.Equal("1:401K,2:MEDINS", Scalar("SELECT group_concat(Id || ':' || Dcode) FROM (SELECT * FROM EDed WHERE Co = 'N1' ORDER BY Id)"));
            // Reads the two employee filings one at a time by OFFSET, in alphabetical order. The
            // employee PAEIT becomes PAEIT-250101.
            Assert.Equal("FITW,PAEIT-250101", string.Join(",", Enumerable.Range(0, 2).Select(i => Scalar("SELECT Filing FROM ETax WHERE Co = 'N1' ORDER BY Filing LIMIT 1 OFFSET " + i))));
            Assert.Equal(3, Count("SELECT count(*) FROM EPayHist WHERE Co = 'N1'"));
            // Each of the three checks' MED rows is expected to produce one MED-HI row.
            Assert.Equal(3, Count("SELECT count(*) FROM EPayHistDetail WHERE Co = 'N1' AND TaxCode = 'MED-HI'"));
            Assert.Equal("5 Oak Ln|1980-05-01|2019-07-15", Scalar("SELECT Address1 || '|' || date(BirthDate) || '|' || date(LOSDate) FROM EInfo WHERE Co = 'N1' AND Id = '1'"));
            Assert.Equal("998877|031000053|250", Scalar("SELECT Account || '|' || Transit || '|' || Amount FROM EDirDep WHERE Co = 'N1'"));
            Assert.Equal("PAEIT-250101", Scalar("SELECT group_concat(TaxCode) FROM EPayHistDetail WHERE Co = 'N1' AND TaxCode LIKE 'PAEIT%'"));
            // Converting the MED liability row to MED-HI keeps both its CheckDate and its
            // WeekEnding.
            Assert.Equal("2026-01-15|2026-01-10", Scalar("SELECT CheckDate || '|' || WeekEnding FROM CTaxLiability WHERE Co = 'N1' AND TaxCode = 'MED-HI'"));
            Assert.Equal(1, Count("SELECT count(*) FROM SCompanySetDetail WHERE CompanySet = 'All' AND Co = 'N1'"));
            Assert.Equal("10 Main St", Scalar("SELECT Address1 FROM CAddress WHERE Co = 'N1' AND AddressType = 'PayrollDelivery'"));
            // DetailFileName is read back from the finished job's Props, and the file must exist
            // under the Temp folder.
            Assert.True(File.Exists(StringUtilityProps(job)["DetailFileName"].ToString()));
            // The import leaves an active UpdateYTD job queued for the new company.
            Assert.Equal("active", Scalar("SELECT State FROM SJob WHERE Co = 'N1' AND JobClass = 'UpdateYTD'"));
            Assert.Equal(0, Count("SELECT count(*) FROM ReadyPayLogExclude"));

            // A second import into the same N1 must fail, because the company record now exists.
            var again = RunImport("M3Co=M1&RPCo=N1&TemplateCompany=T1");
            Assert.Equal("error", again.State);
            Assert.Contains("ReadyPay company record already exists.", SJobResults.GetByPrimaryKey(again.Job).ErrorLog);
        }

        private static Hashtable StringUtilityProps(SJob job)
        {
            // Unpacks the job's Props block into a Hashtable keyed by property name.
            return KYSSEntities.Utility.StringUtility.UnpackPropertiesBlockToHashtable(job.Props);
        }

        [Fact]
        public void ImportedCodesPassTheDataImportChecks()
        {
            // Adds one code of each kind to M1 so that the imported lists can be checked by the
            // import validators.
            M3(@"INSERT INTO CEarn (Co, EarnCode) VALUES ('M1', 'REG');
                INSERT INTO CEmpType (Co, EmployeeType) VALUES ('M1', 'FT');
                INSERT INTO CFreq (Co, FreqCode) VALUES ('M1', 'BW');
                INSERT INTO CPosition (Co, Position) VALUES ('M1', 'MGR');
                INSERT INTO CDed (Co, DedCode) VALUES ('M1', '401K');
                INSERT INTO CAgency (Co, Agency) VALUES ('M1', 'CSEA');
                INSERT INTO CCalcCodes (Co, CalcCode) VALUES ('M1', 'PCT');
                INSERT INTO CWCCodes (Co, WCCode) VALUES ('M1', '8810')");
            RunImport("M3Co=M1&RPCo=N1&TemplateCompany=T1");
            // The validators record failures in FileImportSched.Errors, which is why an empty
            // schedule is attached first.
            var import = new GenericImport { FileImportSched = new SFileImportSchedule() };
            var validators = new GenericImport.Validators(import);

            Assert.True(validators.CC1("200", CDept1.GetList("N1", true)));
            // The lowercase "reg" passes against the imported REG, so earning codes match
            // regardless of case.
            Assert.True(validators.Earning("reg", CEarn.GetList("N1")));
            Assert.True(validators.EmployeeType("FT", CEmpType.GetList("N1")));
            Assert.True(validators.Frequency("BW", CFreq.GetList("N1")));
            Assert.True(validators.PositionCode("MGR", CPosition.GetList("N1")));
            Assert.True(validators.Deduction("401K", CDed.GetList("N1", "")));
            Assert.True(validators.Agency("CSEA", CAgency.GetList("N1")));
            Assert.True(validators.CalcCode("PCT", CCalcCodes.GetList("N1")));
            Assert.True(validators.WCCode("8810", CWCCodes.GetList("N1")));
            // The PSD-suffixed filing created by the import counts as a valid company tax.
            Assert.True(validators.Tax("PAEIT-250101", CTax.GetListByCompany("N1", true)));
            Assert.Empty(import.FileImportSched.Errors);
            // The FITW row was imported with an empty EndDate, yet a lookup on 2026-06-01 still
            // finds it.
            Assert.True(ETax.GetTax("N1", "1", "FITW", new DateTime(2026, 6, 1)).IsExistingEntity);
        }

        [Fact]
        public void CompanyImportRefusesAMissingTemplateOrM3Company()
        {
            // Each run has exactly one bad input: template T9 or M3 company M9 does not exist.
            var noTemplate = RunImport("M3Co=M1&RPCo=N2&TemplateCompany=T9");
            var noM3 = RunImport("M3Co=M9&RPCo=N3&TemplateCompany=T1");

            Assert.Equal("error", noTemplate.State);
            Assert.Contains("Invalid Company Code for Template Company.", SJobResults.GetByPrimaryKey(noTemplate.Job).ErrorLog);
            Assert.Equal("error", noM3.State);
            Assert.Contains("Failed to locate company in M3 Database.", SJobResults.GetByPrimaryKey(noM3.Job).ErrorLog);
            // Neither failed run may leave a company record behind.
            Assert.Equal(0, Count("SELECT count(*) FROM CInfo WHERE Co IN ('N2', 'N3')"));
        }

        [Fact]
        public void ConverterMapsColumnsAndCodesAndSkipsUnmappedCodes()
        {
            // The blank M3_FieldName for BlockReportPrinting maps that column to nothing. The
            // blank RPCode for ARAST marks that tax code as unconvertible.
            Execute(@"INSERT INTO ReadyPayTableMapping (TableName, RP_FieldName, M3_FieldName) VALUES ('CCalendar', 'BlockCheckPrinting', 'BlockChecks'), ('CCalendar', 'BlockReportPrinting', '');
                INSERT INTO ReadyPayConversionMapping (ItemType, TheirCode, RPCode, RemoteSystem) VALUES ('TaxCode', 'OR-TRA1', 'ORSTT-E', 'M3'), ('TaxCode', 'ARAST', '', 'M3')");
            M3(@"INSERT INTO CCalendar (Co, CalendarId, BlockChecks, BlockReports) VALUES ('M1', 'C1', 'True', 'True');
                INSERT INTO ETax (Co, Id, Filing) VALUES ('M1', '2', 'OR-TRA1'), ('M1', '2', 'ARAST')");

            // Conversion uses the mapped M3 column BlockChecks, so BlockCheckPrinting becomes
            // "True" while BlockReportPrinting stays empty even though BlockReports is True.
            var calendar = M3_CCalendar.ConvertTable("M1").Single();
            var taxes = M3_ETax.ConvertTable("M1");
            var table = M3_ETax.ConvertDataTable("M1", "N1");

            Assert.Equal("True", calendar.GetProperty("BlockCheckPrinting"));
            Assert.Equal("", calendar.GetProperty("BlockReportPrinting"));
            Assert.Equal("C1", calendar.GetProperty("CalendarId"));
            // OR-TRA1 is renamed to ORSTT-E through the conversion mapping.
            Assert.Equal("ORSTT-E", taxes.Single(t => t.CurrentEntityState == RPEntityBase.EntityState.New && t.GetProperty("Id") == "2").GetProperty("Filing"));
            // The ARAST row is marked Skip, with a single message that names the code.
            Assert.Contains("ARAST", taxes.Single(t => t.CurrentEntityState == RPEntityBase.EntityState.Skip).Messages.Single());
            // M1 now has four ETax rows (FITW and PAEIT for Id 1, OR-TRA1 and ARAST for Id 2). The
            // table keeps three, omitting the skipped ARAST row, and stamps each with Co N1.
            Assert.Equal(3, table.Rows.Count);
            Assert.All(table.Rows.Cast<DataRow>(), r => Assert.Equal("N1", r["Co"]));
        }

        [Fact]
        public void MedSplitMovesTheAmountAboveTheRegularRateToMedHi()
        {
            // Id 1: 150000 wages at 0.0145 gives 2175, so 2675 is 500 over. Id 2: 1000 at 0.0145
            // is exactly 14.5. The N2 row lies outside the requested company.
            Execute("INSERT INTO EPayHistDetail (Co, Id, CheckDate, TaxCode, Amount, Wages) VALUES ('N1', '1', '2026-03-15', 'MED', 2675, 150000), ('N1', '2', '2026-03-15', 'MED', 14.5, 1000), ('N2', '1', '2026-03-15', 'MED', 1, 100)");

            var lines = EPayHistDetail.ConvertMEDHi("N1", "MED", "MED-HI");
            // ConvertMEDHi returns the lines, and they reach the table only when each one is
            // saved.
            lines.ForEach(l => l.Save());

            // Four lines are expected: two adjusted MED rows for N1 plus their two MED-HI rows.
            Assert.Equal(4, lines.Count);
            Assert.Equal(2175.0, Convert.ToDouble(Scalar("SELECT Amount FROM EPayHistDetail WHERE Id = '1' AND Co = 'N1' AND TaxCode = 'MED'")));
            Assert.Equal(500.0, Convert.ToDouble(Scalar("SELECT Amount FROM EPayHistDetail WHERE Id = '1' AND TaxCode = 'MED-HI'")));
            // Even a zero excess gets a MED-HI row, and MED-HI carries the full wages.
            Assert.Equal(0.0, Convert.ToDouble(Scalar("SELECT Amount FROM EPayHistDetail WHERE Id = '2' AND TaxCode = 'MED-HI'")));
            Assert.Equal(150000.0, Convert.ToDouble(Scalar("SELECT Wages FROM EPayHistDetail WHERE Id = '1' AND TaxCode = 'MED-HI'")));
            Assert.Equal(0, Count("SELECT count(*) FROM EPayHistDetail WHERE Co = 'N2' AND TaxCode = 'MED-HI'"));
        }

        [Fact]
        public void BulkInsertKeepsGoodRowsAndReportsEachFailedOne()
        {
            var table = new DataTable();
            table.Columns.Add("Co");
            table.Columns.Add("Name");
            table.Columns.Add("VerifyPayroll");
            // The second row repeats Co B1 and must fail; the third row has no Name and
            // VerifyPayroll 1.
            table.Rows.Add("B1", "One", null);
            table.Rows.Add("B1", "Again", null);
            table.Rows.Add("B2", null, "1");

            var errors = RPCollectionUtility.BulkInsertItems("CInfo", table);

            // The first B1 row is stored with VerifyPayroll 0 from its null value, and B2 is
            // stored with 1. The duplicate row is dropped.
            Assert.Equal("0|1", Scalar("SELECT group_concat(VerifyPayroll, '|') FROM (SELECT VerifyPayroll FROM CInfo WHERE Co IN ('B1', 'B2') ORDER BY Co)"));
            // Failures are reported per row with a 1-based row number and the table name, while
            // the good rows are still inserted.
            Assert.StartsWith("Row 2 of CInfo:", errors.Single());
            table.Columns.Add("NoSuchColumn");
            table.Rows.Add("B3", "Three", null, "x");
            // With an unknown column present, the last error reported names that column.
            Assert.Contains("NoSuchColumn", RPCollectionUtility.BulkInsertItems("CInfo", table).Last());
        }
    }
}
