/*
 * Fills, reshapes and publishes the PDF output of ACA form jobs with iTextSharp. Field helpers
 * write text values and images into an AcroForm through a PdfStamper that the caller opens and
 * later closes. Page helpers change each page's /Rotate entry, merge inputs through PdfCopy, or
 * redraw pages on legal-size sheets, then replace the input with a temp copy from the
 * TempDirectory path. Portal helpers describe a finished file as DocumentPortalDocument XML, write
 * it under a GUID name in the DocumentsPortalDirectory path, and copy the PDF there. Several
 * methods return JobLoggerUtility lists so callers can log progress, warnings and errors.
 */
using Entities;
using Ionic.Zip;
using iTextSharp.text;
using iTextSharp.text.pdf;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using IDAutomation.NetAssembly;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using static SelleNex.KYSSEntities.Entity.STaxFormTag;

namespace SelleNex.JobProcessors.JobHelpers
{
    public partial class CompanyACAFormHelper
    {
        /// <summary>
        /// Stamps img over the form field named pdfFieldName, scaled to fit, on page 1. Nothing
        /// happens when fieldItem is null. Any exception, for example one from reading a missing
        /// field's position, is swallowed, so the image is simply left off the page.
        /// </summary>
        protected void PopulateImageField(AcroFields.Item fieldItem, PdfStamper stamper, STaxFormDef currentForm, STaxFormField fld, string pdfFieldName, Image img)
        {
            try
            {
                // Reads the image's unscaled bounds; origHeight and origWidth below drive all of
                // the scale math.
                Rectangle rSize = img;
                bool isRotated = false;
                float origHeight = rSize.Height;
                float origWidth = rSize.Width;


                if (fieldItem != null)
                {
                    // Landscape forms get the image turned 90 degrees, so its original height then
                    // lies along the field's width.
                    if (currentForm.Landscape.ToBool())
                    {
                        img.RotationDegrees = 90;
                        isRotated = true;
                    }

                    // GetFieldPositions returns five numbers per widget: the page, then lower-left
                    // x, lower-left y, upper-right x and upper-right y. Indices 1 to 4 therefore
                    // take the box of the first widget.
                    float[] fieldPos = stamper.AcroFields.GetFieldPositions(pdfFieldName);
                    var pos = new { position = new Rectangle(fieldPos[1], fieldPos[2], fieldPos[3], fieldPos[4]) };
                    // Scale first tries to match the field height. For example, a 100x50 image in
                    // a 200x25 field gives 25/50 = 0.5, so the image becomes 50x25, which fits the
                    // width and is kept.
                    float scale = pos.position.Height / origHeight;

                    if (isRotated)
                    {
                        // Once rotated, the image's height runs across the field, so the scale
                        // matches the field width instead.
                        scale = pos.position.Width / origHeight;
                    }

                    //Resize the image to fit the field.
                    if (scale != 1)
                    {
                        float width = origWidth * scale;
                        float height = origHeight * scale;

                        float fieldItemWidth = pos.position.Width;

                        bool isResize = false;
                        if (width > fieldItemWidth)
                        {
                            isResize = true;
                        }

                        // For a rotated image, its scaled height ends up horizontal, so that is
                        // what must fit within the field width.
                        if (isRotated)
                        {
                            isResize = false;
                            if (height > fieldItemWidth)
                            {
                                isResize = true;
                            }
                        }

                        if (isResize)
                        {
                            // A second shrink applies when matching the height made the image too
                            // wide. For example, a 400x50 image in a 100x25 field first becomes
                            // 200x25; since 200 > 100, scale = 100/200 = 0.5 and the result is
                            // 100x12.5.
                            scale = pos.position.Width / width;
                            if (isRotated)
                            {
                                scale = pos.position.Height / origWidth;
                            }
                            width = width * scale;
                            height = height * scale;
                        }

                        // Sets the drawn size. When scale is exactly 1, this is skipped and the
                        // image keeps its native size.
                        img.ScaleAbsolute(width, height);
                    }

                    // The image is anchored at the field's lower-left corner and drawn on the
                    // over-content of page 1, so it sits above the existing page content there.
                    img.SetAbsolutePosition(pos.position.Left, pos.position.Bottom);
                    PdfContentByte content = stamper.GetOverContent(1);
                    content.AddImage(img);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets a text value on a field whose item the caller already looked up, using
        /// fld.FormFieldName as the name. Outcomes, including exceptions, are kept only in a local
        /// message and never reach the caller.
        /// </summary>
        protected virtual void PopulatePdfField(AcroFields.Item fieldItem, PdfStamper stamper, STaxFormField fld, string fieldValue, bool isOCR = false)
        {
            string errorMessage = string.Empty;

            string fieldName = fld.FormFieldName;

            try
            {
                if (fieldItem != null)
                {
                    // A false return from SetField skips the font step below.
                    if (!stamper.AcroFields.SetField(fieldName, fieldValue))
                    {
                        errorMessage = "Could not set field (Manual check)";
                    }
                    else
                    {
                        // For isOCR values, the font file at this fixed Windows path is loaded,
                        // embedded with CP1250 encoding, and added as a substitution font. Once
                        // SubstitutionFonts is set, later calls on the same stamper skip this
                        // step. If the file is absent, CreateFont throws and the catch below takes
                        // over.
                        if (isOCR && stamper.AcroFields.SubstitutionFonts == null)
                        {
                            var ocaFontPath = @"c:\windows\fonts\ocra.ttf";
                            var bookAntiquaFont = BaseFont.CreateFont(ocaFontPath, BaseFont.CP1250, true);
                            stamper.AcroFields.AddSubstitutionFont(bookAntiquaFont);
                        }
                    }
                }
                else
                {
                    errorMessage = "Could not locate field (Manual check)";
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
        }

        /// <summary>
        /// This name-based overload looks the field up itself, so it needs no AcroFields.Item.
        /// Otherwise it follows the same rules as the overload above, including the one-time
        /// substitution font.
        /// </summary>
        protected virtual void PopulatePdfField(string fieldName, PdfStamper stamper, string fieldValue, bool isOCR = false)
        {
            string strErrMsg = string.Empty;

            try
            {
                if (stamper.AcroFields.GetFieldItem(fieldName) != null)
                {
                    if (!stamper.AcroFields.SetField(fieldName, fieldValue))
                    {
                        strErrMsg = "Could not set field (Manual check)";
                    }
                    else
                    {
                        if (isOCR && stamper.AcroFields.SubstitutionFonts == null)
                        {
                            var ocaFontPath = @"c:\windows\fonts\ocra.ttf";
                            var bookAntiquaFont = BaseFont.CreateFont(ocaFontPath, BaseFont.CP1250, true);
                            stamper.AcroFields.AddSubstitutionFont(bookAntiquaFont);
                        }
                    }
                }
                else
                {
                    // A missing field is only noted here; no exception is raised.
                    strErrMsg = $"Field ({fieldName}) Does not exist  on PDF";
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
            }
        }

        /// <summary>
        /// Adds 270 degrees to every page's /Rotate entry and sets the stamper to rotate its
        /// contents with the page. Returns true once the loop completes; any error propagates as an
        /// exception.
        /// </summary>
        public bool RotateDocument(PdfStamper stamper, PdfReader reader, STaxFormDef currentForm)
        {
            int pages = reader.NumberOfPages;
           
            for (int i = 1; i <= pages; i++)
            {
                PdfDictionary page = reader.GetPageN(i);
                int rotation = 270;


                PdfNumber rotate = page.GetAsNumber(PdfName.Rotate);

                if (rotate != null)
                {
                    // The angle is cumulative and stays within 0 to 359. A page already at 90
                    // becomes (270 + 90) % 360 = 0; a page with no entry becomes 270.
                    rotation += rotate.IntValue;
                    rotation %= 360;
                }

                page.Put(PdfName.Rotate, new PdfNumber(rotation));
            }

            // With RotateContents on, content the stamper adds is turned along with the rotated
            // pages.
            stamper.RotateContents = true;

            return true;
        }

        #region "PDF Operations"

        /// <summary>
        /// Merges the files in fileNames, in list order, into outFile page by page with PdfCopy,
        /// optionally deletes the inputs afterwards, and returns a log of each step. An empty list
        /// returns an empty log without touching outFile. Missing or unreadable inputs are logged
        /// as warnings and skipped.
        /// </summary>
        public List<JobLoggerUtility> CombineMultiplePDFs(List<string> fileNames, string outFile, bool deleteFiles)
        {
            List<JobLoggerUtility> toReturn = new List<JobLoggerUtility>();
            if (fileNames.Count == 0)
            {
                return toReturn;
            }
            int pageOffset = 0;
            int i = 0;
            Document document = null;
            PdfCopy writer = null;
            i = 0;
            string logMessage = "";

            while (i < fileNames.Count)
            {
                logMessage = string.Format("Merging {0}", fileNames[i]);
                toReturn.Add(new JobLoggerUtility(logMessage));
                if (!File.Exists(fileNames[i]))
                {
                    logMessage = string.Format("Could not find {0}... Skipping.", fileNames[i]);
                    toReturn.Add(new JobLoggerUtility(logMessage, JobLoggerUtility.ProgressLogLevel.Warning));
                    i++;
                    continue;
                }

                PdfReader reader = null;

                try
                {
                    reader = new PdfReader(fileNames[i]);
                    reader.ConsolidateNamedDestinations();
                    int numberOfPages = reader.NumberOfPages;
                    pageOffset += numberOfPages;
                    // The output is opened by the first input that reads, using that file's first
                    // page size. Later files reuse the open writer while outFile exists.
                    // FileMode.Create replaces any file already at that path.
                    if (i == 0 || !File.Exists(outFile))
                    {
                        document = new Document(reader.GetPageSizeWithRotation(1));
                        writer = new PdfCopy(document, new FileStream(outFile, FileMode.Create));
                        document.Open();
                    }
                    // page is incremented before use because iTextSharp page numbers start at 1,
                    // so the loop adds pages 1 through numberOfPages.
                    for (int page = 0; page < numberOfPages;)
                    {
                        page++;
                        if (writer != null)
                        {
                            logMessage = string.Format("Adding Page {0}", page);
                            toReturn.Add(new JobLoggerUtility(logMessage));

                            PdfImportedPage xx = writer.GetImportedPage(reader, page);
                            // Setting each output page to the imported page's own size keeps mixed
                            // page sizes, rather than forcing the first file's size on every page.
                            writer.SetPageSize(new Rectangle(0, 0, xx.Width, xx.Height));
                            writer.AddPage(xx);

                        }
                    }
                    PrAcroForm form = reader.AcroForm;

                    if (form != null && writer != null)
                    {
                        logMessage = "Document has a form. Copying.";
                        toReturn.Add(new JobLoggerUtility(logMessage));
                        // Each input that has an AcroForm has it copied into the output through
                        // the writer.
                        writer.CopyAcroForm(reader);
                    }
                }
                catch (Exception e)
                {
                    // A failing input is logged, and the loop moves on to the next file rather
                    // than aborting the merge.
                    toReturn.Add(new JobLoggerUtility(string.Format("Failed to process {0}.", fileNames[i]), JobLoggerUtility.ProgressLogLevel.Warning));
                    toReturn.Add(new JobLoggerUtility(e.Message, JobLoggerUtility.ProgressLogLevel.Warning));
                }
                finally
                {
                    if (reader != null)
                    {
                        if (writer != null)
                        {
                            // FreeReader lets the writer release what it holds for this reader
                            // before the reader closes. Because this runs in the finally block, it
                            // also runs for inputs that failed.
                            writer.FreeReader(reader);
                        }
                        reader.Close();
                    }
                    reader = null;
                }

                i++;
            }

            // Closing happens once, after all inputs are processed, so outFile is complete only
            // from this point on.
            if (document != null && document.IsOpen())
            {
                document.Close();
            }

            document = null;

            if (writer != null)
            {
                writer.Close();
            }

            writer = null;

            // Inputs are deleted only after the writer has closed. A failed delete is logged as an
            // error and does not stop the remaining deletes.
            if (deleteFiles)
            {
                string logAdd = "Deleting original files.";
                toReturn.Add(new JobLoggerUtility(logAdd));
                i = 0;
                while (i < fileNames.Count)
                {
                    if (File.Exists(fileNames[i]))
                    {
                        try
                        {
                            logAdd = string.Format("Deleting {0}.", fileNames[i]);
                            toReturn.Add(new JobLoggerUtility(logAdd));
                            File.Delete(fileNames[i]);
                        }
                        catch (Exception x)
                        {
                            toReturn.Add(new JobLoggerUtility("Failed to Delete File.", JobLoggerUtility.ProgressLogLevel.Error));
                            toReturn.Add(new JobLoggerUtility(x.Message, JobLoggerUtility.ProgressLogLevel.Error));
                        }
                    }
                    i++;
                }
            }

            toReturn.Add(new JobLoggerUtility("Finished PdfHandler.CombineMultiplePdfs"));
            return toReturn;
        }
        /// <summary>
        /// Publishes one employee's ACA form. It builds portal metadata for entity and formCode,
        /// writes it as XML under a new GUID file name in the portal directory, then copies
        /// fileName there as originalFileName. Returns true when nothing throws; IO errors
        /// propagate to the caller.
        /// </summary>
        public bool AddEmployeeDocumentToPortal(EmployeeACACoverage entity, string formCode, string fileName, string originalFileName)
        {
            DocumentPortalDocument document = new DocumentPortalDocument();
            document.AddNode("Title", string.Format("Form {0} for Year Ending 12/31/{1}", formCode, entity.Year));
            document.AddNode("OriginalFileName", originalFileName);
            document.AddNode("Description", string.Format("Employee ACA form {0} for the year {1}", formCode, entity.Year));
            document.AddNode("CalendarID", string.Empty);
            document.AddNode("IsActive", true.ToString());
            document.AddNode("DocumentType", formCode);
            document.AddNode("Co", entity.Co);
            // The effective date is 31 December of entity.Year, so entity.Year must convert to a
            // valid int year.
            document.AddNode("EffectiveDate", new DateTime(entity.Year.ToInt(), 12, 31).ToShortDateString());
            // The expiration date is two years after the Form member's PeriodEnd, not after
            // entity.Year.
            document.AddNode("ExpirationDate", Form.PeriodEnd.ToDate().AddYears(2).ToShortDateString());
            document.AddNode("PassCode", string.Empty);
            document.AddNode("PeriodBegin", $"01/01/{entity.Year}");
            document.AddNode("PeriodEnd", $"12/31/{entity.Year}");
            document.AddNode("FolderName", "Tax Forms");
            document.AddNode("LastChangeUser", "DocumentJob");
            // Two DocumentAttribute children, Category and Form Code, are grouped under a single
            // DocumentAttributes node.
            DocumentPortalXmlNode attributes = new DocumentPortalXmlNode("DocumentAttributes", string.Empty);
            DocumentPortalXmlNode attribute = new DocumentPortalXmlNode("DocumentAttribute", string.Empty);
            attribute.AddChildNode("AttributeName", "Category");
            attribute.AddChildNode("AttributeValue", "Employee Tax Form");
            attributes.Children.Add(attribute);

            DocumentPortalXmlNode attribute2 = new DocumentPortalXmlNode("DocumentAttribute", string.Empty);
            attribute2.AddChildNode("AttributeName", "Form Code");
            attribute2.AddChildNode("AttributeValue", formCode);
            attributes.Children.Add(attribute2);

            document.Details.Add(attributes);

            // The Employee node links the document to the employee through Id, Co and
            // EmployeeGuid.
            DocumentPortalXmlNode employee = new DocumentPortalXmlNode("Employee", string.Empty);
            employee.AddChildNode("Id", entity.Id);
            employee.AddNode("Co", entity.Co);
            employee.AddChildNode("Guidfield", entity.EmployeeGuid);

            document.Details.Add(employee);
            StringBuilder xml = DocumentPortalUtility.GetDocumentXML(document);
            // The GUID name is appended directly to DocumentsPortalDirectory.Path, so that path
            // needs its trailing separator for the XML to land inside the directory.
            string documentXmlPath = $"{DocumentsPortalDirectory.Path}{Guid.NewGuid()}.xml";

            using (StreamWriter sw = new StreamWriter(documentXmlPath))
            {
                sw.Write(xml.ToString());
            }
            // Unlike the XML path above, Path.Combine adds a separator when needed. Deleting any
            // existing file first lets File.Copy, which will not overwrite, succeed.
            string documentFilePath = Path.Combine(DocumentsPortalDirectory.Path, originalFileName);

            if (File.Exists(documentFilePath))
            {
                File.Delete(documentFilePath);
            }

            File.Copy(fileName, documentFilePath);

            return true;
        }

        /// <summary>
        /// Publishes a company-level form described by the Form member. isEmployeePacket switches
        /// the title and description to the matching employee form code. The XML goes to the portal
        /// directory under a GUID name, while the PDF is copied to destinationFileName exactly as
        /// the caller gives it, replacing any existing file there.
        /// </summary>
        public bool AddCompanyDocumentToPortal(string fileName, string originalFileName, bool isEmployeePacket, string destinationFileName)
        {
            DocumentPortalDocument document = new DocumentPortalDocument();
            if (!isEmployeePacket)
            {
                document.AddNode("Title", $"Form {Form.FormCode} for Year Ending {Form.PeriodEnd.ToShortDateString()}");
            }
            else
            {
                // Employee packets name the paired form by swapping 1094 for 1095 in the code, so
                // 1094-C becomes 1095-C.
                document.AddNode("Title", $"Employee Form {Form.FormCode.Replace("1094", "1095")} for Year Ending {Form.PeriodEnd.ToShortDateString()}");
            }
            document.AddNode("OriginalFileName", originalFileName);
            document.AddNode("Description", $"Company ACA forms {(isEmployeePacket ? Form.FormCode.Replace("1094", "1095") : Form.FormCode)} for the year {Form.PeriodEnd.ToShortDate().Year}");
            document.AddNode("CalendarID", string.Empty);
            document.AddNode("IsActive", true.ToString());
            document.AddNode("DocumentType", "Tax");
            document.AddNode("Co", Form.Co);
            document.AddNode("EffectiveDate", Form.PeriodEnd.ToShortDateString());
            document.AddNode("ExpirationDate", Form.PeriodEnd.ToDate().AddYears(2).ToShortDateString());
            document.AddNode("PassCode", string.Empty);
            // The period begins on January 1 of PeriodEnd's year, making it the calendar year that
            // ends at PeriodEnd.
            document.AddNode("PeriodBegin", $"01/01/{Form.PeriodEnd.ToDate().Year}");
            document.AddNode("PeriodEnd", Form.PeriodEnd.ToShortDateString());
            document.AddNode("FolderName", "Tax Forms");
            document.AddNode("LastChangeUser", "DocumentJob");
            DocumentPortalXmlNode attributes = new DocumentPortalXmlNode("DocumentAttributes", string.Empty);
            DocumentPortalXmlNode attribute = new DocumentPortalXmlNode("DocumentAttribute", string.Empty);
            attribute.AddChildNode("AttributeName", "Category");
            attribute.AddChildNode("AttributeValue", "Tax Form");
            attributes.Children.Add(attribute);

            DocumentPortalXmlNode attribute2 = new DocumentPortalXmlNode("DocumentAttribute", string.Empty);
            attribute2.AddChildNode("AttributeName", "Form Code");
            // The Form Code attribute keeps the unswapped Form.FormCode, even for employee
            // packets.
            attribute2.AddChildNode("AttributeValue", Form.FormCode);
            attributes.Children.Add(attribute2);

            document.Details.Add(attributes);

            StringBuilder xml = DocumentPortalUtility.GetDocumentXML(document);
            string documentXmlPath = $"{DocumentsPortalDirectory.Path}{Guid.NewGuid()}.xml";

            using (StreamWriter sw = new StreamWriter(documentXmlPath))
            {
                sw.Write(xml.ToString());
            }

            if (File.Exists(destinationFileName))
            {
                File.Delete(destinationFileName);
            }

            File.Copy(fileName, destinationFileName);

            return true;
        }

        /// <summary>
        /// Turns every page of employeeFileName a further 90 degrees by rewriting its /Rotate
        /// entries through a stamper into a temp file, then replaces the original with that file.
        /// If the file does not exist, only the finish entry is logged. If the temp output cannot
        /// be opened, an error is logged and the file is left unchanged.
        /// </summary>
        public List<JobLoggerUtility> ConvertToLegalAndAddEmployeeAddress(EmployeeACACoverage entity, string employeeFileName)
        {
            List<JobLoggerUtility> toReturn = new List<JobLoggerUtility>();

            string ProblemString = "";
            //Now rotate the 1095 pages to legal
            if (System.IO.File.Exists(employeeFileName))
            {
                //Rotate the original file
                string employeeRotatedOut = System.IO.Path.Combine(TempDirectory.Path, System.Guid.NewGuid().ToString() + ".PDF");
                string employeeRotatedOut2 = System.IO.Path.Combine(TempDirectory.Path, System.Guid.NewGuid().ToString() + ".PDF");


                System.IO.FileStream fs = null;

                toReturn.Add(new JobLoggerUtility("ConvertToLegalAndAddEmployeeAddress: Before ReadPDF"));

                try
                {
                    fs = new System.IO.FileStream(employeeRotatedOut2, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                }
                catch (Exception ex)
                {
                    ProblemString = string.Format("Failed to open file for rotation : {0}.\nError Details:\n{1}", employeeFileName, ex.Message);
                    toReturn.Add(new JobLoggerUtility(ProblemString, JobLoggerUtility.ProgressLogLevel.Error));
                    return toReturn;
                }

                toReturn.Add(new JobLoggerUtility("ConvertToLegalAndAddEmployeeAddress: After ReadPDF"));

                iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(employeeFileName);

                iTextSharp.text.pdf.PdfStamper stamper = new PdfStamper(reader, fs);

                //Loop through each page of the file

                for (int i = 1; i < reader.NumberOfPages + 1; i++)
                {
                    iTextSharp.text.pdf.PdfDictionary page = reader.GetPageN(i);

                    toReturn.Add(new JobLoggerUtility("ConvertToLegalAndAddEmployeeAddress: After GetPageN(" + i.ToString() + ") "));

                    // Angles add modulo 360: a page already at 270 ends at (90 + 270) % 360 = 0,
                    // and a page without /Rotate ends at 90.
                    int rotation = 90;

                    PdfNumber rotate = page.GetAsNumber(PdfName.Rotate);
                    if (rotate != null)
                    {
                        rotation += rotate.IntValue;
                        rotation %= 360;
                    }
                    page.Put(PdfName.Rotate, new PdfNumber(rotation));
                    stamper.RotateContents = true;

                    toReturn.Add(new JobLoggerUtility("ConvertToLegalAndAddEmployeeAddress: After Rotate(" + i.ToString() + ") "));
                }

                // The stamper must close before the stream so the finished PDF is written into fs.
                // The reader closes last, before the original file is deleted.
                stamper.Close();
                fs.Close();
                reader.Close();

                toReturn.Add(new JobLoggerUtility("ConvertToLegalAndAddEmployeeAddress: BeforeDelete "));

                // Deleting and then copying swaps the rotated file in under the original name; the
                // temp copy is removed afterwards.
                System.IO.File.Delete(employeeFileName);

                toReturn.Add(new JobLoggerUtility("ConvertToLegalAndAddEmployeeAddress: Before Copy "));
                System.IO.File.Copy(employeeRotatedOut2, employeeFileName);

                toReturn.Add(new JobLoggerUtility("ConvertToLegalAndAddEmployeeAddress: After Copy "));

                System.IO.File.Delete(employeeRotatedOut2);


            }

            toReturn.Add(new JobLoggerUtility("Finished PdfHandler.ConvertToLegalAndAddEmployeeAddress"));

            return toReturn;
        }


        /// <summary>
        /// Rotates every page of inputFile by 90 degrees, then redraws each page onto a legal-size
        /// page with zero margins, replacing inputFile after each of the two passes. A missing file
        /// yields only the finish entry. If the first temp output cannot be opened, an error entry
        /// is returned and the input is left untouched.
        /// </summary>
        public List<JobLoggerUtility> ConvertToLegal(string inputFile)
        {
            List<JobLoggerUtility> toReturn = new List<JobLoggerUtility>();

            string ProblemString = "";

            //Now rotate the 1095 pages to legal
            if (File.Exists(inputFile))
            {
                //Rotate the original file
                string rotatedOut = System.IO.Path.Combine(TempDirectory.Path, System.Guid.NewGuid().ToString() + ".PDF");
                string rotatedOut2 = System.IO.Path.Combine(TempDirectory.Path, System.Guid.NewGuid().ToString() + ".PDF");


                System.IO.FileStream fs = null;

                try
                {
                    fs = new System.IO.FileStream(rotatedOut2, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                }
                catch (Exception ex)
                {
                    ProblemString = string.Format("Failed to open file for rotation : {0}.\nError Details:\n{1}", inputFile, ex.Message);
                    toReturn.Add(new JobLoggerUtility(ProblemString, JobLoggerUtility.ProgressLogLevel.Error));
                    return toReturn;
                }


                // First pass: the same /Rotate update as in ConvertToLegalAndAddEmployeeAddress,
                // written to rotatedOut2.
                iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(inputFile);

                iTextSharp.text.pdf.PdfStamper stamper = new PdfStamper(reader, fs);

                //Loop through each page of the file

                for (int i = 1; i < reader.NumberOfPages + 1; i++)
                {
                    iTextSharp.text.pdf.PdfDictionary page = reader.GetPageN(i);

                    int rotation = 90;

                    PdfNumber rotate = page.GetAsNumber(PdfName.Rotate);
                    if (rotate != null)
                    {
                        rotation += rotate.IntValue;
                        rotation %= 360;
                    }
                    page.Put(PdfName.Rotate, new PdfNumber(rotation));
                    stamper.RotateContents = true;
                }

                stamper.Close();
                fs.Close();
                reader.Close();

                Document document;

                // After this swap, inputFile holds the rotated pages, which the second pass reads
                // through reader2.
                System.IO.File.Delete(inputFile);
                System.IO.File.Copy(rotatedOut2, inputFile);

                iTextSharp.text.pdf.PdfReader reader2 = new iTextSharp.text.pdf.PdfReader(inputFile);

                // Second pass: each page is imported as a template and drawn onto a Legal page of
                // 612x1008 points with no margins.
                document = new Document(new iTextSharp.text.Rectangle(PageSize.Legal.Width, PageSize.Legal.Height), 0f, 0f, 0f, 0f);
                string strRotatedFile = Path.Combine(TempDirectory.Path, Guid.NewGuid() + ".PDF");

                PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(rotatedOut, FileMode.Create));

                document.Open();
                PdfContentByte cb = writer.DirectContent;
                PdfImportedPage importedPage;

                for (int i = 1; i < reader2.NumberOfPages + 1; i++)
                {
                    importedPage = writer.GetImportedPage(reader2, i);

                    // rotation is set to 90 for every page, which selects the 90 case of the
                    // switch below.
                    int rotation = 90;

                    // Width and height come from the already rotated file, with its /Rotate turn
                    // applied.
                    float pageWidth = reader2.GetPageSizeWithRotation(i).Width;
                    float pageHeight = reader2.GetPageSizeWithRotation(i).Height;

                    switch (rotation)
                    {
                        case 0:
                            {
                                cb.AddTemplate(importedPage, 1f, 0, 0, 1, 0, 0);
                                break;
                            }
                        case 90:
                            {
                                // The matrix (0, -1, 1, 0, 0, pageHeight) maps a template point
                                // (x, y) to (y, pageHeight - x). This is a quarter turn clockwise,
                                // shifted up by pageHeight, so the template's origin lands at (0,
                                // pageHeight).
                                cb.AddTemplate(importedPage, 0, -1f, 1f, 0, 0, pageHeight);
                                break;
                            }
                        case 180:
                            {
                                cb.AddTemplate(importedPage, -1f, 0, 0, -1f, pageWidth, pageHeight);
                                break;
                            }
                        case 270:
                            {
                                cb.AddTemplate(importedPage, 0, 1f, -1f, 0, pageWidth, 0);
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }

                    // Calling NewPage after each template gives every imported page its own legal
                    // sheet.
                    document.NewPage();
                }

                // The document closes before the writer so the output is complete, and reader2
                // closes before inputFile is replaced by rotatedOut.
                document.Close();
                writer.Close();
                reader2.Close();

                System.IO.File.Delete(inputFile);
                System.IO.File.Copy(rotatedOut, inputFile);
            }

            toReturn.Add(new JobLoggerUtility("Finished PdfHandler.ConvertToLegal"));

            return toReturn;


        }
        #endregion

    }
}
