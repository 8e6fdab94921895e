/*
 * Runs the PDF jobs. CombinePdfForms.Net merges the PDFs named in a list file into one output, and
 * PrintDocuments.Net prints a PDF, or a list of them, to a printer code from SPrinters. The
 * constructor makes the test folder the current directory and writes printers.txt, the
 * installed-printer list that PrintUtility.GetPrinter matches SPrinters rows against. MakePdf
 * gives each page its own width, so PageWidths on an output shows which pages were merged and in
 * what order. Run queues a single job, runs the queue and reloads the job for its State and logs.
 */
using System.Collections;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Entity;
using Xunit;

namespace SelleNex.JobProcessors.Tests
{
    public class PrintingTests : TestDatabase
    {
        /// <summary>
        /// Where the stand-in reader puts what it prints to P1: the tests' reader arguments name
        /// the folder by the [Printer], [Port] and [PhysicalPrinter] tokens (Mono's parsing of the
        /// arguments takes the share path's leading \\ as an escaped \).
        /// </summary>
        private const string P1 = "P1 LPT1: \\ps01\\p1";

        public PrintingTests()
        {
            // The printer list and the stand-in reader's printer folders are found in the current directory.
            Directory.SetCurrentDirectory(Folder);
            // Each line is name, share path, driver and port. P1 is shared, and Local has no
            // share.
            File.WriteAllText("printers.txt", "P1,\\\\PS01\\P1,Generic PDF,LPT1:\nLocal,,Local Driver,FILE:\n");
            // P1's path differs only in case from the list, which still matches. P2's share is not
            // in printers.txt, so printing to P2 fails.
            Execute("INSERT INTO SPrinters (PrinterCode, PhysicalPrinter) VALUES ('P1', '\\\\ps01\\p1'), ('P2', '\\\\PS01\\P2')");
        }

        /// <summary>
        /// A PDF with one page per width, each page that wide, so that a merge's order shows.
        /// </summary>
        private string MakePdf(string name, params float[] widths)
        {
            var path = Path.Combine(Folder, name);
            // NewPage on the still-empty first page adds no page, so the PDF has exactly one page
            // per width. SetPageSize only affects the page that follows it.
            var document = new Document(new Rectangle(widths[0], 500));
            // The stream is closed when the document is closed.
            PdfWriter.GetInstance(document, new FileStream(path, FileMode.Create));
            document.Open();
            foreach (var width in widths)
            {
                document.SetPageSize(new Rectangle(width, 500));
                document.NewPage();
                document.Add(new Paragraph(name));
            }
            document.Close();
            return path;
        }

        private static float[] PageWidths(string path)
        {
            var reader = new PdfReader(path);
            // PdfReader numbers pages from 1.
            return Enumerable.Range(1, reader.NumberOfPages).Select(p => reader.GetPageSize(p).Width).ToArray();
        }

        private string List(params string[] files)
        {
            // The file name depends only on the count, so one test can use only one list of each
            // length.
            var path = Path.Combine(Folder, "list" + files.Length + ".txt");
            File.WriteAllLines(path, files);
            return path;
        }

        private static SJob Run(string jobClass, Hashtable props)
        {
            var job = SJob.QueueJob("", jobClass, props, "", "active");
            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);
            return SJob.GetByIdentityField(job.Job);
        }

        [Fact]
        public void CombinePdfFormsJobMergesTheListInOrderAndDeletesTheInputs()
        {
            // two.pdf holds pages 200 and 210 wide and one.pdf a page 300 wide. Listed unsorted as
            // two, one, the output is 200, 210, 300.
            var two = MakePdf("two.pdf", 200, 210);
            var one = MakePdf("one.pdf", 300);
            var list = List(two, one);
            var output = Path.Combine(Folder, "out.pdf");

            // DeleteFiles "1" removes both inputs and the list file after the merge.
            var job = Run("CombinePdfForms.Net", new Hashtable { { "PdfFileList", list }, { "Filename", output }, { "DeleteFiles", "1" } });

            Assert.Equal("done", job.State);
            Assert.Equal(new float[] { 200, 210, 300 }, PageWidths(output));
            Assert.False(File.Exists(two) || File.Exists(one) || File.Exists(list));
        }

        [Fact]
        public void CombineSortsTheListSkipsMissingFilesAndKeepsTheInputs()
        {
            var b = MakePdf("b.pdf", 200);
            var a = MakePdf("a.pdf", 300);
            var output = Path.Combine(Folder, "out.pdf");

            // Sort "1" orders the list by path, so a.pdf (300) comes before b.pdf (200). The
            // missing file is skipped with a warning instead of failing the job, and without
            // DeleteFiles the inputs stay.
            var job = Run("CombinePdfForms.Net", new Hashtable { { "PdfFileList", List(b, Path.Combine(Folder, "gone.pdf"), a) }, { "Output", output }, { "Sort", "1" } });

            Assert.Equal("warning", job.State);
            Assert.Contains("gone.pdf... Skipping.", SJobResults.GetByPrimaryKey(job.Job).WarningLog);
            Assert.Equal(new float[] { 300, 200 }, PageWidths(output));
            Assert.True(File.Exists(a) && File.Exists(b));
        }

        [Fact]
        public void PrintDocumentsJobPrintsThroughTheReaderAndDeletesTheFile()
        {
            var pdf = MakePdf("form.pdf", 200);

            // The printed copy lands in the P1 folder under Folder, and by default the input file
            // is deleted.
            var job = Run("PrintDocuments.Net", new Hashtable { { "Input", pdf }, { "Output", "P1" } });

            Assert.Equal("done", job.State);
            Assert.True(File.Exists(Path.Combine(Folder, P1, "form.pdf")));
            Assert.False(File.Exists(pdf));
        }

        [Fact]
        public void PrintDocumentsPrintsAListKeepsItsFilesAndFailsWithoutPrinterOrInput()
        {
            var a = MakePdf("a.pdf", 200);
            var b = MakePdf("b.pdf", 200);

            // Delete "0" keeps the inputs. The P2 job fails because its share is not installed,
            // and the empty Input job fails with nothing to print.
            var listed = Run("PrintDocuments.Net", new Hashtable { { "Input", List(a, b) }, { "Output", "P1" }, { "Delete", "0" } });
            var missing = Run("PrintDocuments.Net", new Hashtable { { "Input", a }, { "Output", "P2" } });
            var empty = Run("PrintDocuments.Net", new Hashtable { { "Input", "" }, { "Output", "P1" } });

            Assert.Equal("done", listed.State);
            Assert.True(File.Exists(Path.Combine(Folder, P1, "a.pdf")) && File.Exists(Path.Combine(Folder, P1, "b.pdf")));
            Assert.True(File.Exists(a) && File.Exists(b));
            Assert.Equal("error", missing.State);
            // The message quotes the PhysicalPrinter exactly as stored on the SPrinters row.
            Assert.Contains("Could not find printer \\\\PS01\\P2", SJobResults.GetByPrimaryKey(missing.Job).ErrorLog);
            Assert.Equal("error", empty.State);
            Assert.Contains("No input found to print.", SJobResults.GetByPrimaryKey(empty.Job).ErrorLog);
        }

        [Fact]
        public void GetPrinterFindsTheInstalledPrinterBySharePathOrByCode()
        {
            var byShare = PrintUtility.GetPrinter(SPrinters.GetByPrimaryKey("P1"));
            // Local is found in printers.txt only by name, not by a share path on this machine, so
            // the lookup gives no PrinterName.
            var unshared = PrintUtility.GetPrinter(new SPrinters { PhysicalPrinter = "\\\\" + System.Environment.MachineName + "\\Local" });
            // With true, the printer code is matched against installed names case-insensitively
            // ("local" finds Local), and PhysicalPrinter is filled with that name.
            var byCode = PrintUtility.GetPrinter(new SPrinters { PrinterCode = "local" }, true);

            Assert.Equal(new[] { "P1", "Generic PDF", "LPT1:" }, new[] { byShare.PrinterName, byShare.DeviceDriver, byShare.Port });
            Assert.Null(unshared.PrinterName);
            Assert.Equal(new[] { "Local", "Local Driver", "FILE:", "Local" }, new[] { byCode.PrinterName, byCode.DeviceDriver, byCode.Port, byCode.PhysicalPrinter });
        }
    }
}
