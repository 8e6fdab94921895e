/*
 * Builds a tax-form PDF for one company and period by filling PDF templates with data and merging
 * the results. GenerateTaxForm picks the form definitions that apply under the task's schedule. It
 * pairs a non-multi-page form that has a MaxEmps limit with a following multi-page form, then
 * calls ProcessForm once per form or pair to write one temporary PDF each. ProcessForm stamps one
 * template page per output page and routes each field to PopulatePdfField, PopulateImageField or
 * an inline barcode image, with AcroFields holding the fields of the page being stamped.
 * CombineMultiplePDFs joins page files into form files, form files into one file, and that file
 * copyCount times into the final output, deleting its inputs by default; every step appends to the
 * shared Results log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using IDAutomation.NetAssembly;
using iTextSharp.text;
using iTextSharp.text.pdf;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.JobProcessors.JobHelpers
{
    /// <summary>
    /// Keeps per-run state (directories, agency-copy flag, the current page's fields and the log)
    /// across method calls, so one instance should run one GenerateTaxForm at a time.
    /// </summary>
    public class PdfHandler
    {
        ////Properties
        private AcroFields _acroFields = null;
        /// <summary>
        /// Fields of the PdfStamper for the page being filled; ProcessForm replaces it for every
        /// page, and PopulatePdfField and PopulateImageField read it, so they only work after that
        /// assignment.
        /// </summary>
        public AcroFields AcroFields
        {
            get { return _acroFields; }
            set { _acroFields = value; }
        }
        public List<STaxFormField> TaxFormFields { get; set; }
        /// <summary>
        /// Log entries for a run; GenerateTaxForm replaces the list at its start, so ProcessForm,
        /// the populate methods and WriteToOutputFile need that call first or Results is still
        /// null.
        /// </summary>
        public List<JobLoggerUtility> Results { get; set; }
        /// <summary>
        /// Set by GenerateTaxForm from the "Temp" and "TaxForms" paths; their Path values are
        /// joined to file names by plain concatenation, so each Path must end with a separator.
        /// </summary>
        private SPath TempDirectory { get; set; }
        private SPath TaxFormDirectory { get; set; }
        /// <summary>
        /// Set per GenerateTaxForm call; when true ProcessForm loads each template from FormName2
        /// instead of FormName1 and hands the flag to the data utility.
        /// </summary>
        private bool IsAgencyCopy { get; set; }
        ////Methods

        protected virtual void PopulateImageField(PdfStamper stamper, STaxFormDef currentForm, STaxFormField fld, string pdfFieldName, Image img)
        {
            // Places a signature image over the named field, scaled to the field's box; landscape
            // forms turn the image 90 degrees and compare the box width with the image height.
            // Example, portrait: a box 200 wide by 40 high and an image 100 by 50 give percentage
            // 40/50 = 0.8 and a size of 80 by 40, which fits the width, so no second pass runs.
            // With a box only 60 wide, 80 is too wide, so percentage becomes 60/80 = 0.75 and the
            // size 60 by 30.
            try
            {
                Rectangle imgSize = img;
                bool isLandscape = false;
                var imageHeight = imgSize.Height;
                var imageWidth = imgSize.Width;
                // With no stamper fields loaded or no field of that name, nothing is drawn and
                // nothing is logged.
                if (AcroFields != null && AcroFields.Fields.ContainsKey(pdfFieldName))
                {
                    if (currentForm.Landscape.ToBool())
                    {
                        img.RotationDegrees = 90;
                        isLandscape = true;
                    }
                    AcroFields.Item af = AcroFields.GetFieldItem(pdfFieldName);
                    // Positions come as groups of five numbers (page, left, bottom, right, top)
                    // per widget. Only the first widget's box is used, and the image is drawn on
                    // page 1 whatever page that widget is on.
                    float[] f = AcroFields.GetFieldPositions(pdfFieldName);
                    var boxPosition = new { position = new Rectangle(f[1], f[2], f[3], f[4]) };
                    // The factor makes the image height match the box height; for a rotated image
                    // the box width takes that role, because the image's height then lies across
                    // the page.
                    var percentage = ((boxPosition.position.Height) / imageHeight);
                    if (isLandscape)
                    {
                        percentage = ((boxPosition.position.Width) / imageHeight);
                    }
                    // An exact factor of 1 skips scaling and its logging, and the image keeps its
                    // own size.
                    if (percentage != 1)
                    {

                        Results.Add(new JobLoggerUtility($"Box Height: {boxPosition.position.Height} Box Width: {boxPosition.position.Width}", JobLoggerUtility.ProgressLogLevel.Debug));
                        Results.Add(new JobLoggerUtility($"Img Height: {imageHeight} Img Width: {imageWidth}", JobLoggerUtility.ProgressLogLevel.Debug));
                        Results.Add(new JobLoggerUtility($"Percentage: {percentage.ToString()}", JobLoggerUtility.ProgressLogLevel.Debug));

                        float newImgWidth = imageWidth * percentage;
                        float newImgHeight = imageHeight * percentage;
                        Results.Add(new JobLoggerUtility($"New Img Height: {newImgHeight} New Img Width: {newImgWidth}", JobLoggerUtility.ProgressLogLevel.Debug));
                        var boxWidth = boxPosition.position.Width;
                        bool scaleAgain = false;
                        if (newImgWidth > boxWidth)
                        {
                            scaleAgain = true;
                        }
                        // In landscape the scaled height is what runs across the box width, so
                        // only that value decides whether a second pass is needed.
                        if (isLandscape)
                        {
                            scaleAgain = false;
                            if (newImgHeight > boxWidth)
                            {
                                scaleAgain = true;
                            }
                        }
                        if (scaleAgain)
                        {
                            percentage = ((boxPosition.position.Width) / newImgWidth);
                            if (isLandscape)
                            {
                                // The landscape second pass fits the original image width to the
                                // box height, and this factor then multiplies the already scaled
                                // sizes.
                                percentage = ((boxPosition.position.Height) / imageWidth);
                            }
                            newImgWidth = newImgWidth * percentage;
                            newImgHeight = newImgHeight * percentage;
                            Results.Add(new JobLoggerUtility($"Take 2 Percentage: {percentage.ToString()}", JobLoggerUtility.ProgressLogLevel.Debug));
                            Results.Add(new JobLoggerUtility($"Take 2 - New Img Height: {newImgHeight} New Img Width: {newImgWidth}", JobLoggerUtility.ProgressLogLevel.Debug));
                        }

                        img.ScaleAbsolute(newImgWidth, newImgHeight);
                    }
                    // The box's lower-left corner anchors the image after scaling, so the image
                    // extends up and right from there.
                    img.SetAbsolutePosition(boxPosition.position.Left, boxPosition.position.Bottom);
                    PdfContentByte cb = stamper.GetOverContent(1);
                    cb.AddImage(img);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a field with no position data, is logged as an error and
                // the image is skipped, while the page is still produced.
                Results.Add(new JobLoggerUtility("Failed to Rotate Image.", JobLoggerUtility.ProgressLogLevel.Error));
                Results.Add(new JobLoggerUtility(ex.Message, JobLoggerUtility.ProgressLogLevel.Error));
            }
        }
        /// <summary>
        /// Sets one text field and logs a warning when that fails, without throwing, so one bad
        /// field does not stop the page.
        /// </summary>
        protected virtual void PopulatePdfField(STaxFormField fld, string pdfFieldName, string fieldValue, bool isOCR = false)
        {
            bool errorFound = false;
            string error = string.Empty;
            try
            {
                if (AcroFields != null && AcroFields.Fields.ContainsKey(pdfFieldName))
                {
                    // SetField returns false when iText cannot set the value, and that is reported
                    // as a manual-check warning.
                    if (!AcroFields.SetField(pdfFieldName, fieldValue))
                    {
                        errorFound = true;
                        error = "Could not set field (Manual check)";
                    }
                    else
                    {
                        // The substitution font is added once per AcroFields instance, on the
                        // first OCR field set on that page. It is loaded from a hard-coded Windows
                        // fonts path and embedded, and later OCR fields on the same page reuse it.
                        if (isOCR && AcroFields.SubstitutionFonts == null)
                        {
                            Results.Add(new JobLoggerUtility("Adding OCR Font", JobLoggerUtility.ProgressLogLevel.Information));
                            var fontPath = @"c:\windows\fonts\ocra.ttf";
                            var customFont = iTextSharp.text.pdf.BaseFont.CreateFont(fontPath, iTextSharp.text.pdf.BaseFont.CP1250, BaseFont.EMBEDDED);
                            AcroFields.AddSubstitutionFont(customFont);
                        }
                    }
                }
                else
                {
                    // Reached when the name is absent or AcroFields is null. A null lookup result
                    // gives the "Could not locate" warning; with a null AcroFields this line
                    // throws, and the catch logs the same warning carrying the exception's
                    // message.
                    AcroFields.Item af = AcroFields.GetFieldItem(pdfFieldName);
                    if (af == null)
                    {
                        errorFound = true;
                        error = "Could not locate field (Manual check)";
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                errorFound = true;
            }
            if (errorFound)
            {
                Results.Add(new JobLoggerUtility($"Failed to populate {fld.FormCode} -> {pdfFieldName} with {fieldValue}. Details: {error}", JobLoggerUtility.ProgressLogLevel.Warning));
            }
        }

        ////This is the main entry point for generating a final output file with PDF data.
        public virtual bool GenerateTaxForm(SJob job, Hashtable parameters, CInfo company, STaxTask entity, List<CompanyTaxFormData> data, DateTime beginDate, DateTime endDate, bool isAgencyCopy, int copyCount, string fileName)
        {
            // The log and the agency flag are set before anything else, since ProcessForm and the
            // populate methods read both.
            IsAgencyCopy = isAgencyCopy;
            Results = new List<JobLoggerUtility>();
            string error = string.Format("Generating PDFs for {0} for company {1}", entity.TaskCode, company.Co);
            Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Information));
            TaxFormDirectory = SPath.GetPath("TaxForms");
            error = string.Format("TaxForm Directory: {0}", TaxFormDirectory.Path);
            Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Debug));
            TempDirectory = SPath.GetPath("Temp");
            error = string.Format("Temp Directory: {0}", TempDirectory.Path);
            Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Debug));
            //Find the proper schedule.

            STaxTaskSched schedule = STaxTaskSched.GetSchedule(entity.TaskCode, endDate);

            // The schedule is the one in force for the task at endDate. Each of its forms is kept
            // only when form.Applies accepts the company and period, and its current definition is
            // then loaded by form code.
            var taskSchedFormList = STaxTaskSchedForm.GetForms(schedule.TaxFormSchedId);
            var forms = new List<STaxFormDef>();
            foreach (var form in taskSchedFormList)
            {
                error = string.Format("Process Form {0} ?", form.FormCode);

                Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Debug));
                if (form.Applies(company, beginDate, endDate))
                {
                    // The query text only goes to the debug log below.
                    var doesFormApplyQuery = form.GetDoesFormApplyQuery(company, beginDate, endDate);
                    var doesFormApply = true;
                    if (doesFormApply)
                    {
                        error = string.Format("Yes Tax Form {0} Applies", form.FormCode);
                        Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Debug));
                        error = string.Format("{0}", doesFormApplyQuery);
                        Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Debug));
                        var formDefinition = STaxFormDef.GetForm(form.FormCode); // Need to get the current form def for user.
                        forms.Add(formDefinition);
                    }
                }
            }
            Results.Add(new JobLoggerUtility(string.Format("{0} Forms found.", forms.Count), JobLoggerUtility.ProgressLogLevel.Debug));
            var tempFiles = new List<string>(); //Holder for the temp files that will eventually get merged.
            // Walks the applicable forms in schedule order. A non-multi-page form with a nonzero
            // MaxEmps that is followed by a multi-page form is processed together with it, and i++
            // skips that next form. Example: forms A (MaxEmps 6), B (MultiPage), C give two
            // passes, A with B, then C. In every other case nextFormDefinition goes back to null
            // and the form is processed alone.
            for (var i = 0; i < forms.Count; i++)
            {
                STaxFormDef formDefinition = forms[i];
                STaxFormDef nextFormDefinition = null;
                if (i < forms.Count - 1)
                {
                    nextFormDefinition = forms[i + 1];
                    if (!formDefinition.MultiPage.ToBool() && formDefinition.MaxEmps.ToInt() != 0 && nextFormDefinition.MultiPage.ToBool())
                    {
                        i++;
                    }
                    else
                    {
                        nextFormDefinition = null;
                    }
                }
                // Each form gets a uniquely named temp PDF, and only files that ProcessForm
                // reports as written are queued for merging.
                var outputName = string.Format("{0}{1}{2}.PDF", TempDirectory.Path, formDefinition.FormCode, Guid.NewGuid().ToString());
                var eFields = formDefinition.GetFields();
                try
                {
                    error = string.Format("ProcessForm {0} : {1}", i, formDefinition.FormCode);
                    Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Debug));
                    var formProcessed = ProcessForm(schedule, formDefinition, nextFormDefinition, company, beginDate, endDate, data, outputName);
                    if (formProcessed)
                    {
                        tempFiles.Add(outputName);
                    }
                }
                catch (Exception ex)
                {
                    // A form that throws is logged and skipped, so the remaining forms still reach
                    // the output.
                    Results.Add(new JobLoggerUtility($"Error processing form: {ex.Message}", JobLoggerUtility.ProgressLogLevel.Error));
                    if (ex.StackTrace != null) Results.Add(new JobLoggerUtility($"Error processing form: {ex.StackTrace}", JobLoggerUtility.ProgressLogLevel.Error));
                }
            }
            // Returns false with no output file when no form applied or every form failed.
            if (tempFiles.Count == 0)
            {
                Results.Add(new JobLoggerUtility("No forms were produced; no output file was created.", JobLoggerUtility.ProgressLogLevel.Error));
                return false;
            }
            // Forms are first merged into an intermediate .tmp file, which WriteToOutputFile then
            // repeats copyCount times into fileName; both merges delete their inputs.
            var tempOutput = TempDirectory.Path + (Guid.NewGuid().ToString()) + ".tmp";
            var logs = CombineMultiplePDFs(tempFiles, tempOutput);
            var outputTestLog = Results.Concat(logs);
            WriteToOutputFile(tempOutput, copyCount, fileName);
            Results.Add(new JobLoggerUtility("Output: " + fileName, JobLoggerUtility.ProgressLogLevel.Information));
            return true;
        }
        /// <summary>
        /// Lists the same file count times, so the merge writes count consecutive copies of it into
        /// outputFileName; with count 3, a two-page file becomes six pages. Each entry is opened
        /// separately, and deletion checks that a file exists first, so the file is removed once.
        /// </summary>
        private void WriteToOutputFile(string tempFile, int count, string outputFileName)
        {
            // A count of zero or less throws NotSupportedException, and GenerateTaxForm does not
            // catch it.
            if(count <= 0)
            {
                throw new NotSupportedException("Can't write count of 0 to output file");
            }
            var tempFiles = new List<string>();
            for(var i = 0; i < count; i++)
            {
                tempFiles.Add(tempFile);
            }
            var logs = CombineMultiplePDFs(tempFiles, outputFileName);
            var outputTestLog = Results.Concat(logs);
        }

        /// <summary>
        /// Fills one form, or a form with its continuation form, page by page and merges the pages
        /// into finalOutputName. The data utility is configured and initialized once, before the
        /// loop; each pass copies a template, stamps the data for currentPage into it and writes a
        /// page file. Returns false only when a page file cannot be created.
        /// </summary>
        private bool ProcessForm(STaxTaskSched schedule, STaxFormDef formDefinition, STaxFormDef nextFormDefinition, CInfo company, DateTime beginDate, DateTime endDate, List<CompanyTaxFormData> data, string finalOutputName)
        {
            var isSinglePage = true;
            var error = "Getting Form Information";
            Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Information));

            var taxFormDataUtility = new QtrTaskDataUtility();
            taxFormDataUtility.NextFormDefinition = nextFormDefinition;
            taxFormDataUtility.FormDefinition = formDefinition;
            taxFormDataUtility.ScheduleObj = schedule;
            taxFormDataUtility.PeriodBegin = beginDate;
            taxFormDataUtility.PeriodEnd = endDate;
            taxFormDataUtility.IsAgencyCopy = IsAgencyCopy;
            taxFormDataUtility.Company = company;
            var fields = formDefinition.GetFields();
            taxFormDataUtility.FormFields = fields;
            var nextFormFields = nextFormDefinition != null ? nextFormDefinition.GetFields() : new List<STaxFormField>();
            taxFormDataUtility.NextFormFields = nextFormFields;
            taxFormDataUtility.InitializeData(); //It is expensive to do this on the subsequent loops.
            var isWageListing = taxFormDataUtility.IsWageListing;
            var isMultiPage = taxFormDataUtility.IsMultiPage;
            var pdfTempFiles = new List<string>(); //Holder for the temp files that will eventually get merged.
            var currentPage = 1;
            var maximumEmps = 0;

            if (!string.IsNullOrEmpty(formDefinition.MaxEmps))
            {
                maximumEmps = formDefinition.MaxEmps.ToInt();
            }

            //Find out how many pages necessary in the form.
            var listing = taxFormDataUtility.GetWageList();
            var taxTable = listing.TaxTable;
            var wageListingData = listing.WageListData;

            Results.Add(new JobLoggerUtility($"wageListingData.Count = {wageListingData.Count}", JobLoggerUtility.ProgressLogLevel.Debug));
            List<TaxFormSpecialWageListData> specialWageListingData = null;
            var hasSpecialWage = taxFormDataUtility.GetSpecialWageListData();
            if (hasSpecialWage)
            {
                specialWageListingData = taxFormDataUtility.SpecialWageListData;
            }

            var totals = listing.Totals;
            var totalPages = taxFormDataUtility.TotalPages; ;
            var forceSinglePage = taxFormDataUtility.ForceSinglePage;
            // Special wage rows on a form that is not otherwise a wage listing add one page per
            // MaxEmps rows, rounded up. Example: 13 rows with MaxEmps 6 subtract 6 three times
            // (13, 7, 1, then -5), adding 3 pages; a MaxEmps of 0 or less adds none. The form also
            // counts as a wage listing from here on, which allows later pages to switch to the
            // continuation form.
            if (!isWageListing && specialWageListingData != null && specialWageListingData.Count > 0)
            {
                isWageListing = true;
                var specialMaxEmps = formDefinition.MaxEmps.ToInt();
                if (specialMaxEmps != 0)
                {
                    var remainingEmps = specialWageListingData.Count;
                    var extraPages = 0;
                    while (remainingEmps > 0 && specialMaxEmps > 0)
                    {
                        remainingEmps -= specialMaxEmps;
                        extraPages++;
                    }
                    totalPages += extraPages;
                }
            }
            // isSinglePage tells GetData whether the current page is the only or last one. It
            // starts false when more than one page is expected and becomes true on the final page.
            if (currentPage == 1 && totalPages > 1)
            {
                isSinglePage = false;
            }
            List<STaxFormField> formFields = fields;
            var currentForm = formDefinition;

            var doPages = true;
            // Moves the utility's log entries into Results and gives the utility a fresh list, so
            // no entry is copied twice; the same hand-off repeats after each GetData call.
            foreach(var l in taxFormDataUtility.Results)
            {
                Results.Add(l);
            }
            taxFormDataUtility.Results = new List<JobLoggerUtility>();
            while (doPages)
            {
                if(currentPage == totalPages)
                {
                    isSinglePage = true;
                }
                // A missing template ends the loop; the pages already written are still merged,
                // and true is returned.
                string filePath = $"{TaxFormDirectory.Path}{currentForm.FormName1}";
                if (IsAgencyCopy)
                {
                    filePath = $"{TaxFormDirectory.Path}{currentForm.FormName2}";
                }
                var doesFileExists = File.Exists(filePath);
                if (!doesFileExists)
                {
                    Results.Add(new JobLoggerUtility($"File {filePath}: Does not Exist.", JobLoggerUtility.ProgressLogLevel.Error));
                    break;
                }
                // The template is copied to a temp file, read into memory and the copy deleted, so
                // the reader works on a byte array instead of holding the template file open.
                var tempFileConvertToStream = "{0}\\{1}.PDF";
                var tempFileGuid = Guid.NewGuid();
                var tempFile = string.Format(tempFileConvertToStream, Path.GetTempPath(), tempFileGuid.ToString());
                File.Copy(filePath, tempFile);
                byte[] fileBytes = null;
                try
                {
                    fileBytes = File.ReadAllBytes(tempFile);
                }
                catch (Exception ex)
                {
                    fileBytes = null;
                    throw ex;
                }
                File.Delete(tempFile);
                if (fileBytes == null)
                {
                    Results.Add(new JobLoggerUtility($"Failed to read form definition.", JobLoggerUtility.ProgressLogLevel.Error));
                    break;
                }
                // Each page goes to its own uniquely named file in the system temp folder, listed
                // for the final merge before the file is created.
                var pdfReader = new PdfReader(fileBytes);
                var memStream = new MemoryStream(fileBytes.Length);
                var tempFilePDFTempate = "{0}Page{1}_{2}.PDF";
                tempFileGuid = Guid.NewGuid();
                var tempFile2 = string.Format(tempFilePDFTempate, Path.GetTempPath(), currentPage, tempFileGuid.ToString());
                pdfTempFiles.Add(tempFile2);
                error = string.Format("Creating Output for Page {0} : {1} .", currentPage, tempFile2);
                Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Information));
                FileStream outputFileStream = null;
                try
                {
                    // CreateNew fails if the file already exists, and any failure here ends the
                    // form with false.
                    outputFileStream = new FileStream(tempFile2, FileMode.CreateNew, FileAccess.Write);
                }
                catch (Exception ex)
                {
                    error = string.Format("Failed to create Output File {0}.\nError Details:\n{1}", tempFile2, ex.Message);
                    Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Error));
                    return false;
                }
                // With flattening on, filled fields become fixed page content when the stamper
                // closes.
                var pdfStamper = new PdfStamper(pdfReader, outputFileStream);
                pdfStamper.FormFlattening = true;
                // Publishing this stamper's fields through the shared property lets
                // PopulatePdfField and PopulateImageField target this page.
                AcroFields = pdfStamper.AcroFields;
                if (AcroFields != null)
                {
                    error = string.Format("Found {0} AcroFields.", AcroFields.Fields.Count);
                    Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Debug));
                }
                else
                {
                    error = string.Format("Failed to Read AcroFields.");
                    Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Error));
                }
                error = string.Format("Found {0} CompanyTaxFormData Records.", data.Count);
                Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Debug));
                // Landscape templates are rotated before any content is stamped, so that
                // RotateContents applies to the over-content added below.
                if (currentForm != null && currentForm.Landscape.ToBool())
                {
                    RotateDocument(pdfStamper, pdfReader, currentForm);
                }
                // Placement lists on every input row are cleared before GetData, so each page
                // starts without placements left over from the previous pass.
                foreach (CompanyTaxFormData dr in data)
                {
                    dr.FormFieldPlacements = new List<STaxFormField>();
                }
                var outputData = taxFormDataUtility.GetData(data, currentPage, totalPages, isSinglePage);
                if(taxFormDataUtility.Results != null)
                {
                    foreach(var l in taxFormDataUtility.Results)
                    {
                        Results.Add(l);
                    }
                }
                taxFormDataUtility.Results = new List<JobLoggerUtility>();
                // A null result is treated as an empty list, giving a page with only the
                // template's own content.
                if (outputData == null)
                {
                    outputData = new List<CompanyTaxFormData>();
                }

                foreach (CompanyTaxFormData row in outputData)
                {
                    if (row.FormFieldPlacements != null)
                    {
                        foreach (var fld in row.FormFieldPlacements)
                        {
                            // For signature field codes, matched without regard to case, the row
                            // value is an image file path. An empty value adds no image; a path
                            // that cannot be loaded throws out of ProcessForm, and GenerateTaxForm
                            // logs that as a failed form.
                            if (fld.FieldCode.Equals("fsignature", System.StringComparison.CurrentCultureIgnoreCase)
                                || fld.FieldCode.Equals("fsignaturepart6", System.StringComparison.CurrentCultureIgnoreCase)
                                )  //Do Signatures
                            {
                                if (!string.IsNullOrEmpty(row.FieldValue))
                                {
                                    var fileName = row.FieldValue;
                                    var img = iTextSharp.text.Image.GetInstance(fileName);
                                    if (img != null)
                                    {
                                        Results.Add(new JobLoggerUtility("Processing Image Field.", JobLoggerUtility.ProgressLogLevel.Debug));
                                        PopulateImageField(pdfStamper, currentForm, fld, fld.FormFieldName, img);
                                    }
                                }
                            }
                            else
                            {
                                // Non-signature placements without a PDF field name are skipped.
                                if (!string.IsNullOrEmpty(fld.FormFieldName))
                                {
                                    var fieldValue = row.FieldValue;

                                    Results.Add(new JobLoggerUtility($"FormField {fld.FormFieldName} Field Code {fld.FieldCode} Field Value {fieldValue}", JobLoggerUtility.ProgressLogLevel.Debug));
                                    Results.Add(new JobLoggerUtility($"Format Mask {fld.FormatMask}", JobLoggerUtility.ProgressLogLevel.Debug));
                                    // Tags in FormatMask choose the handling: (ocr) selects the
                                    // OCR substitution font, (2of5) and (3of9) replace the
                                    // formatted value with the font encoder's output, and (2dXS)
                                    // draws a PDF417 image instead of setting text. Tags are
                                    // matched case-sensitively, and FormatFieldValue runs before
                                    // any encoding.
                                    var isOCRField = false;
                                    if (fld.FormatMask.Contains("(ocr)"))
                                    {
                                        isOCRField = true;
                                    }
                                    var bc2of5 = fld.FormatMask.Contains("(2of5)");
                                    var bc3of9 = fld.FormatMask.Contains("(3of9)");
                                    var bc2dXS = fld.FormatMask.Contains("(2dXS)");
                                    var formattedFieldValue = fld.FormatFieldValue(fieldValue);
                                    if (bc2of5)
                                    {
                                        Results.Add(new JobLoggerUtility("Encoding 2 of 5 BarCode - " + formattedFieldValue, JobLoggerUtility.ProgressLogLevel.Information));
                                        var code = new IDAutomation.NetAssembly.FontEncoder();
                                        var convertedValue = code.I2of5(formattedFieldValue);
                                        formattedFieldValue = convertedValue;
                                    }

                                    // Both linear encodings can apply to one field, in which case
                                    // 3 of 9 encodes the 2 of 5 result.
                                    if (bc3of9)
                                    {
                                        Results.Add(new JobLoggerUtility("Encoding 3 of 9 BarCode - " + formattedFieldValue, JobLoggerUtility.ProgressLogLevel.Information));
                                        var code = new IDAutomation.NetAssembly.FontEncoder();
                                        var convertedValue = code.Code39(formattedFieldValue);
                                        formattedFieldValue = convertedValue;
                                    }
                                    Image img = null;

                                    // Only the LABarCodeVB field code produces an image, and other
                                    // (2dXS) fields draw nothing. Its settings are hard-coded: the
                                    // image is stretched 1.35 times wide and 2.33 times tall, and
                                    // its lower-left corner is placed at 365, 562 on page 1,
                                    // whatever the field's own position.
                                    if (bc2dXS)
                                    {
                                        BarcodePdf417 pdf417 = new BarcodePdf417();
                                        pdf417.Options = BarcodePdf417.PDF417_FORCE_BINARY;
                                        if (fld.FieldCode == "LABarCodeVB")
                                        {
                                            pdf417.ErrorLevel = 4;
                                            pdf417.CodeColumns = 29;
                                            pdf417.CodeRows = 8;
                                            pdf417.AspectRatio = 0.7f;
                                            pdf417.Text = Encoding.ASCII.GetBytes(formattedFieldValue);
                                            img = iTextSharp.text.Image.GetInstance(pdf417.GetImage());
                                            img.ScaleAbsolute(img.Width * 1.35f, img.Height * 2.33f);
                                            img.SetAbsolutePosition(365f, 562f);
                                        }
                                        if (img != null)
                                        {
                                            PdfContentByte cb = pdfStamper.GetOverContent(1);
                                            cb.AddImage(img);
                                        }
                                    }

                                    // A (2dXS) field with a value is only logged here and is not
                                    // also written as text. Other fields with a formatted value
                                    // are set, and a raw value whose formatting came out empty is
                                    // logged as a formatting issue.
                                    if (!string.IsNullOrEmpty(formattedFieldValue) & bc2dXS)
                                    {
                                        Results.Add(new JobLoggerUtility("Processing 2D Bar Code Field.", JobLoggerUtility.ProgressLogLevel.Debug));
                                    }
                                    else if (!string.IsNullOrEmpty(formattedFieldValue))
                                    {
                                        Results.Add(new JobLoggerUtility($"{fld.FieldCode} {fld.FormFieldName} : {formattedFieldValue}", JobLoggerUtility.ProgressLogLevel.Information));
                                        PopulatePdfField(fld, fld.FormFieldName, formattedFieldValue, isOCRField);
                                    }
                                    else if (!string.IsNullOrEmpty(fieldValue))
                                    {
                                        //Only process strings we don't have a match for.
                                        Results.Add(new JobLoggerUtility("FORMATTING ISSUE: " + fieldValue, JobLoggerUtility.ProgressLogLevel.Debug));
                                    }
                                }
                            }
                        }
                    }
                }

                //Make sure the files are closed.
                pdfStamper.Close();
                // The stamper, closed just above, writes the flattened page before the reader and
                // the output stream are closed.
                pdfReader.Close();
                outputFileStream.Close();
                // Paging stops after the last page, or after the first page when ForceSinglePage
                // is set.
                currentPage++;
                if ((currentPage > totalPages) || forceSinglePage)
                {
                    doPages = false;
                }
                if(currentPage == totalPages)
                {
                    isSinglePage = true;
                }
                // When more pages follow and a continuation form exists, wage listings and
                // multi-page forms switch to it, and the switch holds for every later page.
                if (doPages && nextFormDefinition != null)
                {
                    if (isWageListing || isMultiPage)
                    {
                        currentForm = nextFormDefinition;
                        formFields = nextFormFields;
                        taxFormDataUtility.FormDefinition = currentForm;
                        taxFormDataUtility.FormFields = formFields;
                    }
                }
            }
            // The page files are merged into the form's output file and then deleted by the merge.
            var logs = CombineMultiplePDFs(pdfTempFiles, finalOutputName);
            var outputTestLog = Results.Concat(logs);
            return true;
        }
        /// <summary>
        /// Adds 270 degrees to the /Rotate entry of every page in the reader, wrapping at 360.
        /// Example: no entry gives 270, an entry of 90 gives 360 % 360 = 0, and 180 gives 90.
        /// Setting RotateContents makes content stamped afterwards follow the new rotation. Always
        /// returns true.
        /// </summary>
        public bool RotateDocument(PdfStamper stamper, PdfReader reader, STaxFormDef currentForm)
        {
            int n = reader.NumberOfPages;

            //iText starts counting at page 1
            for (int i = 1; i <= n; i++)
            {
                PdfDictionary pageDict = reader.GetPageN(i);
                const int rotate270Degree = 270; // 180 + 90

                // Now set the rotate in the page dictonary in the PdfReader instance
                PdfNumber rotate = pageDict.GetAsNumber(PdfName.Rotate);
                int rotation = rotate270Degree;
                if (rotate != null)
                {
                    rotation += rotate.IntValue; //Add 270 to the current Rotation flag;
                    rotation %= 360; //If its over 360 put it back to 0.
                }

                pageDict.Put(PdfName.Rotate, new PdfNumber(rotation));  //replace it with the new rotation
            }
            stamper.RotateContents = true;
            return true;
        }
        /// <summary>
        /// Writes a one-page Letter-size PDF with a grid of labels reading "x:y" at their own
        /// coordinates, every 50 units across and 25 up from the bottom-left origin. Letter is 612
        /// by 792, so the labels run from 0:0 to 600:775. The file at fileName is created or
        /// overwritten, and the method always returns true.
        /// </summary>
        public virtual bool GenerateDebugFile(string fileName)
        {
            Document document = new Document(PageSize.Letter);
            FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
            PdfWriter writer = PdfWriter.GetInstance(document, fs);


            document.Open();


            float ycord = 0;
            float xcord = 0;
            for (ycord = 0; ycord < document.PageSize.Height; ycord += 25)
            {
                for (xcord = 0; xcord < document.PageSize.Width; xcord += 50)
                {
                    PdfContentByte cb = writer.DirectContent;

                    // Create the text and position it
                    cb.BeginText();


                    // The text matrix starts each label's baseline at its grid point.
                    cb.SetTextMatrix(xcord, ycord);

                    //Font
                    BaseFont bf = BaseFont.CreateFont("Times-Bold", BaseFont.CP1252, false);
                    // The font and the size
                    cb.SetFontAndSize(bf, 10);

                    // Add the text
                    cb.ShowText(xcord.ToString() + ":" + ycord.ToString());

                    cb.Stroke();

                    cb.EndText();
                }
            }
            document.Close();
            writer.Close();
            fs.Close();
            return true;
        }

        /// <summary>
        /// Joins the pages of the listed PDFs, in order, into outFile and returns its own log
        /// without touching Results. Missing or unreadable inputs are skipped with a warning, and
        /// an empty list returns at once without creating outFile. With deleteFiles true, every
        /// listed file that still exists is deleted afterwards, including files that failed to
        /// merge.
        /// </summary>
        public List<JobLoggerUtility> CombineMultiplePDFs(List<string> fileNames, string outFile, bool deleteFiles = true)
        {
            var logs = new List<JobLoggerUtility>();
            if (fileNames.Count == 0)
            {
                return logs;
            }
            int totalPageNums = 0;
            Document document = null;
            PdfImportedPage page;
            PdfCopy writer = null;
            int i;
            for (i = 0; i < fileNames.Count; i++)
            {
                var msg = $"Merging {fileNames[i]}";
                logs.Add(new JobLoggerUtility(msg, JobLoggerUtility.ProgressLogLevel.Information));

                string fileName = fileNames[i];
                if (!File.Exists(fileName))
                {
                    msg = $"Could not find {fileName}... Skipping.";
                    logs.Add(new JobLoggerUtility(msg, JobLoggerUtility.ProgressLogLevel.Warning));
                    continue;
                }
                PdfReader reader = null;
                try
                {
                    // we create a reader for the document
                    reader = new PdfReader(fileName);

                    reader.ConsolidateNamedDestinations();

                    //Count Pages
                    int totalPages = reader.NumberOfPages;
                    totalPageNums += totalPages;
                    //First Time Through
                    //Create New Writer
                    if (i == 0 || !File.Exists(outFile))
                    {
                        // The writer and its document are created at index 0, or at a later index
                        // whenever outFile does not exist yet, which covers a first file that was
                        // missing or failed to open. The document's initial page size comes from
                        // that file's first page.
                        document = new Document(reader.GetPageSizeWithRotation(1));
                        writer = new PdfCopy(document, new FileStream(outFile, FileMode.Create));
                        document.Open();
                    }
                    // Loop over all the pages from the source file
                    int currentPageNumber = 0;
                    while (currentPageNumber < totalPages)
                    {
                        currentPageNumber++;
                        if (writer != null)
                        {
                            msg = string.Format("Adding Page {0}", currentPageNumber);
                            logs.Add(new JobLoggerUtility(msg, JobLoggerUtility.ProgressLogLevel.Information));
                            page = writer.GetImportedPage(reader, currentPageNumber);
                            // Each copied page takes the size of its own source page.
                            writer.SetPageSize(new Rectangle(0, 0, page.Width, page.Height));
                            writer.AddPage(page);
                        }
                    }
                    // The source's form definition is copied as well when it has one.
                    PrAcroForm form = reader.AcroForm;
                    if (form != null && writer != null)
                    {
                        msg = "Document has a form. Copying.";
                        logs.Add(new JobLoggerUtility(msg, JobLoggerUtility.ProgressLogLevel.Information));
                        writer.CopyAcroForm(reader);
                    }

                }
                catch (Exception ex)
                {
                    logs.Add(new JobLoggerUtility($"Failed to process {fileNames[i]}.", JobLoggerUtility.ProgressLogLevel.Warning));
                    logs.Add(new JobLoggerUtility(ex.Message, JobLoggerUtility.ProgressLogLevel.Warning));
                }
                finally
                {
                    if (reader != null)
                    {
                        // FreeReader makes the writer let go of this reader's data before the
                        // reader is closed.
                        if (writer != null)
                        {
                            writer.FreeReader(reader);
                        }
                        reader.Close();
                    }
                    reader = null;
                }
            }
            // Closing the document completes outFile; no document exists when no input could be
            // read.
            if (document != null && document.IsOpen())
            {
                document.Close();
            }
            document = null;
            if (deleteFiles)
            {
                var msg = "Deleting original files.";
                logs.Add(new JobLoggerUtility(msg, JobLoggerUtility.ProgressLogLevel.Information));
                for (i = 0; i < fileNames.Count; i++)
                {
                    if (File.Exists(fileNames[i]))
                    {
                        try
                        {
                            msg = $"Deleting {fileNames[i]}.";
                            logs.Add(new JobLoggerUtility(msg, JobLoggerUtility.ProgressLogLevel.Information));
                            File.Delete(fileNames[i]);
                        }
                        catch (Exception ex)
                        {
                            logs.Add(new JobLoggerUtility("Failed to Delete File.", JobLoggerUtility.ProgressLogLevel.Error));
                            logs.Add(new JobLoggerUtility(ex.Message, JobLoggerUtility.ProgressLogLevel.Error));
                        }
                    }
                }
            }
            logs.Add(new JobLoggerUtility("Finished PdfHandler.CombineMultiplePdfs", JobLoggerUtility.ProgressLogLevel.Information));
            return logs;
        }
    }

}
