/*
 * Builds the ACA PDF forms for a seeded company, through the job and through CompanyACAFormHelper,
 * and checks what each page shows. The constructor loads the form definitions, points the form and
 * temp paths at the build output and at Folder, and saves the coverage of two employees. PageText
 * and Pages turn each page of a written PDF into text in which flattened field values appear as
 * PDF string literals such as '(Alice)'. That is why every assertion wraps its value in
 * parentheses.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using iTextSharp.text.pdf;
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Entity;
using Xunit;

namespace SelleNex.JobProcessors.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so the constructor's seeding runs before each
    /// test.
    /// </summary>
    public class AcaFormsTests : TestDatabase
    {
        /// <summary>
        /// Matches the PeriodEnd '12/31/2023' of the seeded form row.
        /// </summary>
        private static readonly DateTime YearEnd = new DateTime(2023, 12, 31);

        /// <summary>
        /// Company C1 with its 2023 form row, the shipped form definitions, a preparer and two
        /// employees who were full time and offered coverage all year: Alice, self-insured with her
        /// son covered, offered 1E all year at 100 a month; Bob offered 1H, then 1E from April.
        /// </summary>
        public AcaFormsTests()
        {
            // AcaForms.sql and the TaxForms folder are read from the test's build output folder.
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            Execute(File.ReadAllText(Path.Combine(bin, "Database", "AcaForms.sql")));
            Directory.CreateDirectory(Path.Combine(Folder, "temp"));
            // Each path is stored with a trailing '/' so that it ends in a separator. The Temp and
            // ReportsPortal entries share Folder/temp, which is created above.
            Execute("INSERT INTO SPath (PathName, Path) VALUES ('TaxForms', @forms), ('Temp', @temp), ('ReportsPortal', @temp)",
                new Hashtable { { "forms", Path.Combine(bin, "TaxForms") + "/" }, { "temp", Path.Combine(Folder, "temp") + "/" } });
            // The recursive CTE yields n = 1..12, crossed with E1 and E2. That gives 24
            // affordability rows, all full time, offered and not excluded.
            Execute(@"INSERT INTO CInfo (Co, Name, Ein, Address1, City, State, Zip) VALUES ('C1', 'Acme Widgets Inc', '12-3456789', '1 Main St', 'Springfield', 'IL', '62701');
                INSERT INTO CService (Co, Service, ServiceLevel, StartDate) VALUES ('C1', 'ACA', 'Full', '2015-01-01');
                INSERT INTO CAffordableCareAct (Co, FormsDeliveryMethod) VALUES ('C1', 'Print');
                INSERT INTO CAffordableCareActForm (Co, PeriodEnd, FormCode, FTECount) VALUES ('C1', '12/31/2023', '1094-C', '2');
                INSERT INTO STaxPrepInfo (PreparerCode, TransmitterContact) VALUES ('PREP', 'Terry Preparer');
                INSERT INTO EInfo (Co, Id, FirstName, LastName, SSN, BirthDate, Zip) VALUES
                    ('C1', 'E1', 'Alice', 'Anders', '123-45-6789', '03/04/1980', '62702'), ('C1', 'E2', 'Bob', 'Baker', '987-65-4321', '07/08/1975', '62703');
                INSERT INTO EmployeeACACoverageDependents (Co, Id, CoverageGuid, DependentID, FirstName, LastName, Ssn) VALUES ('C1', 'E1', 'CG1', 'D1', 'Carl', 'Anders', '555-11-2222');
                WITH RECURSIVE m(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM m WHERE n < 12)
                INSERT INTO EmployeeACAAffordability (Co, Id, Year, Month, PayPeriods, OfferedInsurance, ActCoverageCode, ActCoverageLevel, MinCoverageCode, IsFTE, Exclude)
                    SELECT 'C1', e.Id, '2023', n, '2', 'True', 'PLAN1', 'Employee', 'PLAN1', 'True', 'False' FROM m, (SELECT 'E1' AS Id UNION SELECT 'E2') e;");
            for (var m = 1; m <= 12; m++)
            {
                // Carl, the only dependent row, is marked covered in every month.
                Execute($"UPDATE EmployeeACACoverageDependents SET Month{m} = 'True'");
            }
            var alice = EmployeeACACoverage.CreateEntity();
            var bob = EmployeeACACoverage.CreateEntity();
            foreach (var (c, id) in new[] { (alice, "E1"), (bob, "E2") })
            {
                c.Co = "C1";
                c.Id = id;
                c.Year = "2023";
                // CoverageGuid is 'CG' plus the Id's digits. E1 gives CG1, the guid of Carl's
                // dependent row, which ties him to Alice; E2 gives CG2.
                c.CoverageGuid = "CG" + id.Substring(1);
                c.IsCorrection = "False";
            }
            for (var m = 1; m <= 12; m++)
            {
                alice.SetProperty($"Month{m}CoverageCode", "1E");
                alice.SetProperty($"Month{m}Cost", "100");
                alice.SetProperty($"Month{m}SafeHarborCode", "2C");
                alice.SetProperty($"SelfInsured{m}", "True");
                // Bob gets 1H for months 1 to 3 and 1E from April. He has no cost, safe-harbor
                // code or self-insured flag.
                bob.SetProperty($"Month{m}CoverageCode", m < 4 ? "1H" : "1E");
            }
            // Both rows must save, or every test would start from incomplete coverage.
            Assert.True(alice.Save() && bob.Save());
        }

        /// <summary>
        /// The text that a page shows, with the field values that flattening drew into its forms.
        /// </summary>
        private static string PageText(PdfReader reader, int page)
        {
            // The page's content stream is read as ASCII, so text drawn as literal strings shows
            // up in parentheses.
            var text = new StringBuilder(Encoding.ASCII.GetString(reader.GetPageContent(page)));
            // Flattened field values sit in form XObjects among the page's resources. A page with
            // no resources or no XObject dictionary gives null here, and only its content is
            // returned.
            var forms = reader.GetPageN(page).GetAsDict(PdfName.Resources)?.GetAsDict(PdfName.Xobject);
            foreach (PdfName name in forms?.Keys ?? new PdfName[0])
            {
                // Only entries that resolve to streams are read, and their bytes are appended
                // after the page content.
                if (PdfReader.GetPdfObject(forms.Get(name)) is PrStream stream)
                {
                    text.Append(Encoding.ASCII.GetString(PdfReader.GetStreamBytes(stream)));
                }
            }
            return text.ToString();
        }

        private static string[] Pages(string file)
        {
            var reader = new PdfReader(file);
            // PdfReader numbers pages from 1, so index 0 of the result is page 1.
            return Enumerable.Range(1, reader.NumberOfPages).Select(p => PageText(reader, p)).ToArray();
        }

        [Fact]
        public void ProduceACAFormsJobWritesThePackageAndRefusesAYearWithoutAForm()
        {
            // PDF=1 with PDFPath asks for the package PDF in Folder.
            var job = SJob.QueueJob("C1", "ProduceACAForms.Net", new Hashtable { { "YearEnd", "12/31/2023" }, { "Preparer", "PREP" }, { "PDF", "1" }, { "PDFPath", Folder } }, "", "active");
            // 2022 has no CAffordableCareActForm row and no preparer, so this job must fail
            // without writing a package.
            var noForm = SJob.QueueJob("C1", "ProduceACAForms.Net", new Hashtable { { "YearEnd", "12/31/2022" }, { "PDF", "1" }, { "PDFPath", Folder } }, "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(job.Job).State);
            // The package name joins the company, the year, the form code and '__Package.PDF': C1,
            // 2023, 1094-C.
            var pages = Pages(Path.Combine(Folder, "C120231094-C__Package.PDF"));
            // The 1094-C's three pages, then Alice's 1095-C with her covered individuals, then Bob's.
            Assert.Equal(6, pages.Length);
            // The employer page shows the company's name, its EIN with the dash, and the
            // preparer's contact.
            Assert.Contains("(Acme Widgets Inc)", pages[0]);
            Assert.Contains("(12-3456789)", pages[0]);
            Assert.Contains("(Terry Preparer)", pages[0]);
            Assert.Contains("(Alice)", pages[3]);
            Assert.Contains("(1E)", pages[3]);
            Assert.Contains("(Carl)", pages[4]);
            Assert.Contains("(Baker)", pages[5]);
            Assert.Contains("(1H)", pages[5]);
            // Producing the package records a print date on the form row.
            Assert.NotEmpty(CAffordableCareActForm.GetForm("C1", YearEnd, false).PrintDate);
            Assert.Equal("error", SJob.GetByIdentityField(noForm.Job).State);
            Assert.False(File.Exists(Path.Combine(Folder, "C120221094-C__Package.PDF")));
        }

        [Fact]
        public void EmployeeFormsMaskTheSsnsAndFormatTheShare()
        {
            Execute("UPDATE EInfo SET SSN = '' WHERE Id = 'E2'");
            var file = Path.Combine(Folder, "ee.PDF");
            // MaskSSN replaces every SSN digit but the last four with X, for the employee and the
            // dependent alike.
            var helper = new CompanyACAFormHelper("C1", YearEnd, "", false, false) { MaskSSN = true };

            // Only the employee forms are written: Alice's two pages first, then Bob's on page
            // three.
            helper.ProduceEmployeeForms(file, false);

            // Bob's empty SSN is left as it is, and his form is still made.
            var pages = Pages(file);
            Assert.Contains("(Baker)", pages[2]);
            // Alice's pages are joined so that each check covers her form and her
            // covered-individuals page together.
            var alice = string.Join("", pages.Take(2));
            Assert.Contains("(XXX-XX-6789)", alice);
            Assert.Contains("(XXX-XX-2222)", alice);
            Assert.DoesNotContain("123-45-6789", alice);
            // The same code and cost all year go to the year's boxes, the cost through its mask.
            Assert.Contains("(100.00)", alice);
            // Split gives one more part than there are '(1E)' occurrences. After Skip(1), Single
            // requires exactly one occurrence: the all-year box rather than twelve monthly boxes.
            Assert.Single(alice.Split(new[] { "(1E)" }, StringSplitOptions.None).Skip(1));
        }

        [Fact]
        public void AleMembersPastThirtyGoOnAFurtherMemberPage()
        {
            // With AggregateGroup set, the company forms list the ALE members.
            Execute("UPDATE CAffordableCareActForm SET AggregateGroup = 'True'");
            for (var i = 0; i < 45; i++)
            {
                // Members M0 to M44. The EIN appends the two-digit index, so member 44 has
                // 00-0000044.
                Execute("INSERT INTO CAffordableCareActALEMembers (Co, CompanyCode, Name, EIN) VALUES ('C1', @code, @name, '00-00000' || @i)",
                    new Hashtable { { "code", "M" + i }, { "name", "Member " + i }, { "i", i.ToString("00") } });
            }
            var file = Path.Combine(Folder, "er.PDF");

            // Only the company forms are written.
            new CompanyACAFormHelper("C1", YearEnd, "", false, false).ProduceCompanyForms(file);

            var pages = Pages(file);
            // Two pages come first, then members 0 to 29 on the third page and members 30 to 44 on
            // a fourth page.
            Assert.Equal(4, pages.Length);
            Assert.Contains("(Member 0)", pages[2]);
            Assert.Contains("(Member 29)", pages[2]);
            Assert.DoesNotContain("(Member 30)", pages[2]);
            Assert.Contains("(Member 30)", pages[3]);
            Assert.Contains("(00-0000044)", pages[3]);
            Assert.DoesNotContain("(Member 0)", pages[3]);
        }
    }
}
