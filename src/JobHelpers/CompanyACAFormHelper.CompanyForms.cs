/*
 * Fills the employer-level ACA PDF templates for one company form and merges the pages into a
 * single file. ProduceCompanyForms works in stages: it may refresh the stored form header from
 * settings, addresses and the company record, then, for form codes ending in C, builds twelve
 * monthly summaries from the affordability rows, then stamps each template's fields by field code,
 * repeating the member page for every 30 ALE members. The pages go through CombineMultiplePDFs,
 * the result may be copied to the documents portal, and the form gets its print date and is saved.
 * Form, Company, AcaInfo and the other instance members are read without null checks, so they must
 * be loaded before the call, and Form may be replaced by a reload partway through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IDAutomation.NetAssembly;
using iTextSharp.text;
using Ionic.Zip;
using SelleNex.KYSSEntities.Entity;
using iTextSharp.text.pdf;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.KYSSEntities.Utility;
using System.IO;
using System.Runtime.InteropServices;

namespace SelleNex.JobProcessors.JobHelpers
{
    /// <summary>
    /// Company Form Processor
    /// </summary>
    public partial class CompanyACAFormHelper
    {


        /// <summary>
        /// Produce company form pdf
        /// </summary>
        /// <param name="finalOutputName"></param>
        /// <returns></returns>
        public List<JobLoggerUtility> ProduceCompanyForms(string finalOutputName)
        {
            // Every stage appends to this one list instead of throwing, and the list is returned
            // on both exits: the normal end and the early return when an output page cannot be
            // created. Callers must read it to learn of failures, because a missing template or a
            // failed template read only ends the page loop and does not stop the merge, upload or
            // save.
            List<JobLoggerUtility> logMessages = new List<JobLoggerUtility>();
            string logMessage = "Getting Form Information";
            logMessages.Add(new JobLoggerUtility(logMessage, JobLoggerUtility.ProgressLogLevel.Information));
            // The service level decides both whether the form is recalculated and which count
            // fills the form-count fields.
            CService svc = CService.GetService(Form.Co, "ACA", Form.PeriodEnd.ToDate());

            // Temp page paths in the order they are written, and this order becomes the page order
            // of the merged PDF. A path is added before its file is created, so when creation
            // fails the list already holds it, but the method returns before any merge reads the
            // list.
            List<string> outputFiles = new List<string>();
            // Set only inside the C-code branch. For other form codes it stays false, so
            // all12_a_no gets an X and all12_a_yes stays blank.
            bool qualifyingOffer = false;
            // Numbers the temp page files and log lines only. Templates are picked by the loop
            // index i, not by pageNo. It rises once per written page, so a repeated member page
            // gets its own number and file name.
            int pageNo = 0;
            // Form header data is recomputed only for the mini service level or when no
            // calculation date has been stored. Because CalculationDate is set below, a non-mini
            // form is recalculated only once, unless the date is cleared.
            if (svc.ServiceLevel.EqualsIgnoreCase("mini") || string.IsNullOrWhiteSpace(Form.CalculationDate))
            {
                // Only FTE rows count, and an employee appears once however many months they have.
                List<EmployeeACAAffordability> EmployeeAffordability1 = EmployeeAffordability.Where(n => n.IsFTE.ToBool()).ToList();
                // Example: an employee with FTE rows in all twelve months adds 1. An employee with
                // an FTE row in two months and non-FTE rows in the rest also adds 1, since a
                // single FTE row is enough. An employee with no FTE row adds nothing.
                List<string> emps = EmployeeAffordability1.Select(n => n.Id).Distinct().ToList();
                if (emps == null)
                    emps = new List<string>();
                // Even when recalculation is due, nothing on the form is changed unless
                // AllowRecalc is set.
                if (Form.AllowRecalc.ToBool())
                {
                    // A stored non-zero FTE count is kept, so a value entered by hand survives
                    // recalculation.
                    if (Form.FTECount.ToInt() == 0)
                        Form.FTECount = emps.Count().ToString();

                    // Unlike FTECount, the group flag is always overwritten from AcaInfo on
                    // recalculation, so a value set on the form by hand does not survive it.
                    Form.AggregateGroup = AcaInfo.MemberOfAggregateGroup;

                    // With no settings row, an empty settings object is used, so its address
                    // reference is empty and the lookup falls through to typed addresses.
                    CompanyTaxFormSettings companyTaxFormSettings = CompanyTaxFormSettings.GetByPrimaryKey(Form.Co, CompanyTaxFormSettings.TaxForm_ACA);
                    if (companyTaxFormSettings == null)
                    {
                        companyTaxFormSettings = new CompanyTaxFormSettings();
                    }

                    // Address priority: the address named in the form settings first, then "ACA"
                    // company addresses in effect at year end, then the company record. The name
                    // comes only from the first two sources, and the company name is used after
                    // that when the name is still empty.
                    bool nameFound = false;
                    if (!string.IsNullOrEmpty(companyTaxFormSettings.FormAddressGuid))
                    {
                        CAddress formAddress = CAddress.GetByIdentityField(companyTaxFormSettings.FormAddressGuid);
                        // All six fields are assigned from the stored address, empty ones
                        // included, so nothing of the previous form header remains after this
                        // path.
                        Form.Name = formAddress.Name;
                        Form.Address1 = formAddress.Address1;
                        Form.Address2 = formAddress.Address2;
                        Form.City = formAddress.City;
                        Form.State = formAddress.State;
                        Form.Zip = formAddress.Zip;
                        // This flag skips both the typed-address and the company fallback even
                        // when the settings address has an empty name. The empty-name check after
                        // the address block still fills the name from the company.
                        nameFound = true;
                    }

                    if (!nameFound)
                    {
                        // Addresses are filtered by company and by the ACA type. The list count
                        // decides between the date scan and the company record. It does not decide
                        // whether any address is in effect at YearEnd.
                        var companyAddresses = CAddress.GetAddressesByType(Form.Co, "ACA");
                        if (companyAddresses.Count > 0)
                        {
                            // Every address whose date range covers YearEnd (both ends inclusive)
                            // overwrites the form fields, so the last match in list order wins. If
                            // none match, the form keeps whatever address it already held.
                            foreach (CAddress addr in companyAddresses)
                            {
                                // Both dates pass through ToDate before comparing. Example: an
                                // address whose start is before YearEnd and whose end equals
                                // YearEnd matches, and one ending the day before YearEnd does not.
                                if (addr.StartDate.ToDate() <= YearEnd && addr.EndDate.ToDate() >= YearEnd)
                                {
                                    // Name is overwritten together with the address lines, so a
                                    // later matching address replaces the whole set and the form
                                    // never mixes lines from two addresses.
                                    Form.Name = addr.Name;
                                    Form.Address1 = addr.Address1;
                                    Form.Address2 = addr.Address2;
                                    Form.City = addr.City;
                                    Form.State = addr.State;
                                    Form.Zip = addr.Zip;
                                }
                            }
                        }
                        else
                        {
                            // The company fallback does not set Form.Name. The empty-name check
                            // below supplies it.
                            Form.Address1 = Company.Address1;
                            Form.Address2 = Company.Address2;
                            Form.City = Company.City;
                            Form.State = Company.State;
                            Form.Zip = Company.Zip;
                        }
                    }

                    // The EIN is always taken from the company record during recalculation.
                    // Neither the settings address nor the typed addresses carry one.
                    Form.Ein = Company.Ein;
                    // This check covers more than the company fallback: a settings address or a
                    // typed address with an empty name also ends with the company name here.
                    if (string.IsNullOrEmpty(Form.Name))
                    {
                        Form.Name = Company.Name;
                    }
                    // Setting the calculation date is what stops later non-mini runs from
                    // recalculating.
                    Form.CalculationDate = DateTime.Now.ToString();
                    // A failed save is only logged. The form keeps its in-memory values and
                    // processing continues with them.
                    if (!Form.Save())
                    {
                        logMessage = string.Format("Failed to Save Company Record. ");
                        logMessages.Add(new JobLoggerUtility(logMessage, JobLoggerUtility.ProgressLogLevel.Error));
                        // Each validation message is logged as its own error entry after the
                        // summary line, so every reason the save failed appears in the returned
                        // list.
                        foreach (string err in Form.Errors)
                        {
                            logMessages.Add(new JobLoggerUtility(err, JobLoggerUtility.ProgressLogLevel.Error));
                        }
                    }
                    else
                    {
                        // After a successful save the form is reloaded, so the fields below read
                        // the values as stored rather than the in-memory copy.
                        Form = CAffordableCareActForm.GetForm(Company.Co, YearEnd, Form.IsCorrection.ToBool());
                    }
                }
            }

            // Stays empty unless the C branch fills it. The field switch finds entries with a
            // Where on month, so the list order plays no part in which entry a field reads.
            List<ALEMonthlyInfo> monthlyInfo = new List<ALEMonthlyInfo>();
            // One relief code for the whole year. It is worked out once, before the month loop,
            // and copied into every month entry.
            string nameOfReleifYear = "";
            // Monthly figures are built only for form codes ending in "C". For any other code,
            // monthlyInfo stays empty, and every monthly field lookup below finds no entry and
            // stays blank.
            if (Form.FormCode.EndsWith("C"))
            {
                bool doQF = false;
                // The same AcaInfo option also drives the section4980h checkbox directly, so the
                // box and the relief code switch on together. The code can still stay empty when
                // the combined count is below 50.
                doQF = AcaInfo.OfferQOTransition.ToBool();
                // Without the transition option, nameOfReleifYear stays empty for every month.
                if (doQF)
                {
                    // Counting starts from this company's own FTE count. For an aggregated group,
                    // each member's form for the same correction sequence, form code, correction
                    // flag and period end is added. A member with no such form adds nothing.
                    int groupCount = Form.FTECount.ToInt();
                    // After a recalculation this holds the group flag copied from AcaInfo, whether
                    // the save worked or not. Otherwise it is the value stored on the form.
                    if (Form.AggregateGroup.ToBool())
                    {
                        // Members are listed for this form's company, and each member's
                        // CompanyCode then selects that member's own form.
                        List<CAffordableCareActALEMembers> Members = CAffordableCareActALEMembers.GetMembers(Form.Co);
                        foreach (CAffordableCareActALEMembers member in Members)
                        {
                            CAffordableCareActForm f = CAffordableCareActForm.GetByPrimaryKey(member.CompanyCode, Form.CorrectionSequence, Form.FormCode, Form.IsCorrection, Form.PeriodEnd);
                            if (f != null)
                            {
                                // The member's FTECount is added as stored. Member forms are not
                                // recalculated here, so the total uses whatever each member form
                                // last saved.
                                groupCount += f.FTECount.ToInt();
                            }
                        }
                    }
                    // Transition relief code from the group's combined FTE count. 50 to 99 gives
                    // "A", 100 or more gives "B", and fewer than 50 leaves it empty. Example: 40
                    // FTEs of our own plus a member form with 30 gives 70, so the code is "A".
                    if (groupCount >= 50 && groupCount <= 99)
                    {
                        nameOfReleifYear = "A";
                    }
                    // The two ranges do not overlap, so at most one code is set. Example: a total
                    // of exactly 100 fails the first test and gives B, a total of 49 sets nothing,
                    // and an own count of 60 with no group gives A for every month.
                    if (groupCount >= 100)
                    {
                        nameOfReleifYear = "B";
                    }
                }

                // A single health or medical plan that meets minimum essential coverage is enough
                // to mark the qualifying offer, so the loop stops at the first match. This flag
                // drives the all-12-months yes/no boxes and suppresses the per-month yes/no boxes.
                foreach (CInsPlan ins in InsurancePlans)
                {
                    // Insurance type is compared without regard to case. Plans of any other type
                    // never set the flag, even when they meet minimum essential coverage.
                    if (ins.InsType.EqualsIgnoreCase("HEALTH") || ins.InsType.EqualsIgnoreCase("MEDICAL"))
                    {
                        if (ins.MeetsMinimumEssentialCoverage.ToBool())
                        {
                            qualifyingOffer = true;
                            break;
                        }
                    }
                }
                // Months 1 to 12 get one entry each, keyed by info.month. The field cases below
                // look entries up by that number.
                for (int i = 1; i <= 12; i++)
                {
                    ALEMonthlyInfo info = new ALEMonthlyInfo();
                    // Months are numbered 1 to 12 and match the two-digit prefixes 01 to 12 of the
                    // monthly field codes in the switch below. No entry is made for any other
                    // month number.
                    info.month = i;

                    string CoverageColumn = string.Format("Month{0}CoverageCode", i);
                    string safeHarbor = string.Format("Month{0}SafeHarborCode", i);
                    // All counters restart at zero each month, and they count affordability rows,
                    // not employees, hours or pay periods.
                    long empCoverage = 0;
                    long totalFtePayPeriod = 0;
                    long totalPayPeriod = 0;
                    // Month is compared as a string, so affordability rows must store the month
                    // as "1" to "12" with no padding. A row stored as "01" would match no month.
                    List<EmployeeACAAffordability> EmployeeAffordability_Detail = EmployeeAffordability.Where(n => n.Month == i.ToString()).ToList();

                    foreach (EmployeeACAAffordability eacaa in EmployeeAffordability_Detail)
                    {
                        // Excluded rows count toward nothing. Each remaining row is counted once
                        // per condition, so a person with two rows in the same period counts
                        // twice.
                        if (!eacaa.Exclude.ToBool())
                        {
                            // A full-time count needs both the FTE flag and at least one pay
                            // period in the month.
                            if (eacaa.IsFTE.ToBool() && eacaa.PayPeriods.ToInt() > 0)
                            {
                                totalFtePayPeriod++;
                            }
                            // Coverage counts only when insurance was offered and a minimum
                            // coverage code is recorded. An offer with an empty code is not
                            // counted.
                            if (eacaa.OfferedInsurance.ToBool() && !string.IsNullOrEmpty(eacaa.MinCoverageCode))
                            {
                                empCoverage++;
                            }
                            // This test needs only pay periods, so a row counted as full time is
                            // always counted here too, and count is never below ftecount. Example:
                            // in one month an FTE row with 2 pay periods, a non-FTE row with 1 and
                            // an FTE row with 0 give ftecount 1 and count 2, and the zero-period
                            // row counts in neither.
                            if (eacaa.PayPeriods.ToInt() > 0)
                            {
                                totalPayPeriod++;
                            }
                        }
                    }
                    long count = totalPayPeriod - empCoverage;

                    // Column c shows every non-excluded row with pay periods in the month,
                    // full-time or not.
                    info.count = totalPayPeriod;
                    // Ftecount feeds box b of the same month, and both values keep their long type
                    // until a field case turns them into text.
                    info.ftecount = totalFtePayPeriod;

                    // Whether minimum essential coverage was offered is taken per month from the
                    // plan list for the form year. It does not depend on the employee rows.
                    info.offeredMinEssentialCoverage = CompanyACAUtility.GetOfferedMinEssentialCoverage(YearEnd.Year, i, InsurancePlans);
                    // Every month receives the same relief code and the same group flag, so boxes
                    // d and e repeat unchanged across all twelve months.
                    info.section4980HTransitionRelief = nameOfReleifYear;
                    info.aggregatedGroupIndicator = Form.AggregateGroup.ToBool();

                    monthlyInfo.Add(info);
                }
            }
            // Counts repeats of the ALE member template and is never reset. Member fields on any
            // template therefore read their batch start as pagecount * 30 from the repeats done so
            // far.
            int pagecount = 0;
            // CompanyTaxForms holds one template per output page, in output order. pageNo counts
            // written pages, and repeated ALE member pages raise it too.
            for (int i = 0; i < CompanyTaxForms.Count; i++)
            {
                // Templates come from CompanyTaxForms by index. A repeat pass reuses the same
                // entry because i was decremented at the end of the previous pass.
                STaxFormDef taxForm = CompanyTaxForms[i];
                // Reset on every pass, so a repeat happens only when the pass just finished met
                // the employername_36 field.
                bool hasAleMemberInfoPages = false;
                // Logged once per pass, so a repeated member template shows its form code once for
                // each page written.
                logMessages.Add(new JobLoggerUtility(string.Format("Processing formCode {0}.", taxForm.FormCode), JobLoggerUtility.ProgressLogLevel.Information));
                // Field definitions are fetched again on each pass, including repeat passes of the
                // same template.
                List<STaxFormField> formFields = taxForm.GetFields();

                // The directory path and the file name are joined without a separator, so
                // TaxFormDirectory.Path must end with one.
                string file = string.Format("{0}{1}", TaxFormDirectory.Path, taxForm.FormName1);

                if (!File.Exists(file))
                {
                    logMessages.Add(new JobLoggerUtility(string.Format("File {0}: Does not Exist.", file), JobLoggerUtility.ProgressLogLevel.Error));
                    // A missing template stops all remaining templates, not just this one. Pages
                    // already written are still merged below.
                    break;
                }

                string tmpfile = "{0}\\{1}.PDF";
                string tmpdir = Path.GetTempPath();
                // A new Guid per template gives each copy its own name, and File.Copy fails rather
                // than overwrite when that name already exists.
                string tmpname = string.Format(tmpfile, tmpdir, Guid.NewGuid().ToString());
                // The template is read from a temporary copy, and the copy is deleted straight
                // after reading whether the read worked or not.
                File.Copy(file, tmpname);
                // Stays null unless a read succeeds, and the check after the loop treats null as
                // the failure signal.
                byte[] DocBytes = null;
                // Up to 10 immediate read attempts with no delay between them. Any exception
                // counts as a failed attempt.
                for (int numRetries = 0; numRetries < 10; numRetries++) // try 10 times to open the doc
                {
                    try
                    {
                        // The whole template is held in memory, which is why the temp copy can be
                        // deleted before the PDF work starts. The reader and stamper use only
                        // these bytes.
                        DocBytes = File.ReadAllBytes(tmpname);
                        break;
                    }
                    catch
                    {
                        DocBytes = null;
                    }
                }
                File.Delete(tmpname);

                if (DocBytes == null)
                {
                    logMessages.Add(new JobLoggerUtility(string.Format("Failed to read form definition."), JobLoggerUtility.ProgressLogLevel.Error));
                    // As with a missing template, a failed read ends the template loop. Pages done
                    // so far still go to the merge.
                    break;
                }

                // The reader is built from the bytes, not from a file, so no template file is held
                // open while the page is written.
                PdfReader pdfReader = new PdfReader(DocBytes);
                MemoryStream mem = new MemoryStream(DocBytes.Length);

                // GetTempPath already ends with a separator, so none is added here. The page
                // number keeps names readable, and the Guid keeps them unique across runs.
                string output = "{0}Page{1}_{2}.PDF";
                // Page files share the temp folder with the template copies, but unlike the copies
                // they are not deleted by this method, since they are the merge input.
                string outdir = Path.GetTempPath();


                // Example: pageNo 3 gives a file named Page3_ followed by a new Guid and .PDF in
                // the temp folder, so two runs writing page 3 never pick the same name.
                string outputFile = string.Format(output, outdir, pageNo, Guid.NewGuid().ToString());
                outputFiles.Add(outputFile);
                logMessage = string.Format("Creating Output for Page {0} : {1} .", pageNo, outputFile);
                logMessages.Add(new JobLoggerUtility(logMessage, JobLoggerUtility.ProgressLogLevel.Information));
                // Declared outside the try so the stamper below can write to it. It is set only
                // when creation succeeds.
                FileStream fos = null;
                try
                {
                    // CreateNew throws if the file exists. On failure the method returns at once,
                    // so no merge, portal upload or print date save happens.
                    fos = new FileStream(outputFile, FileMode.CreateNew, FileAccess.Write);
                }
                catch (Exception ex)
                {
                    logMessage = string.Format("Failed to create Output File {0}.\nError Details:\n{1}", outputFile, ex.Message);
                    logMessages.Add(new JobLoggerUtility(logMessage, JobLoggerUtility.ProgressLogLevel.Error));
                    return logMessages;
                }

                // The stamper takes the template from pdfReader and writes the filled page into
                // fos.
                PdfStamper pdfStamper = new PdfStamper(pdfReader, fos);
                // Flattening turns the filled fields into static page content when the stamper
                // closes, so the output can no longer be edited.
                pdfStamper.FormFlattening = true;
                AcroFields af = pdfStamper.AcroFields;
                if (af != null)
                {
                    logMessage = string.Format("Found {0} AcroFields.", af.Fields.Count);
                    logMessages.Add(new JobLoggerUtility(logMessage, JobLoggerUtility.ProgressLogLevel.Debug));
                }
                else
                {
                    logMessage = string.Format("Failed to Read AcroFields.");
                    logMessages.Add(new JobLoggerUtility(logMessage, JobLoggerUtility.ProgressLogLevel.Error));
                }


                // Landscape templates are rotated only for normal output. Pressure-sealed output
                // keeps the template orientation.
                if (taxForm.Landscape.ToBool() && !IsPressureSealed)
                {
                    // Rotation runs before the field loop, so it acts on the template page before
                    // any field value is stamped.
                    RotateDocument(pdfStamper, pdfReader, taxForm);
                }

                // Every definition of the current template is visited on each pass, including
                // header fields on a repeated member page, which are filled again from the same
                // sources.
                foreach (STaxFormField formField in formFields)
                {
                    // Fields with no PDF field name, or with the "blank" code, are never written.
                    if (!string.IsNullOrEmpty(formField.FormFieldName) && !formField.FieldCode.EqualsIgnoreCase("blank"))
                    {
                        // The field item is looked up once per field and used only by the populate
                        // helpers at the end of this iteration. The switch itself never reads it.
                        AcroFields.Item item = af.GetFieldItem(formField.FormFieldName);
                        // val starts empty for each field. Codes with no case, or cases that find
                        // no data, leave it empty, and empty values are not written, so the
                        // template's own content stays.
                        string val = "";
                        // An exception in any case is logged with the field code. val keeps
                        // whatever it held at the throw, and processing goes on to the next field.
                        try
                        {
                            // The code is lower-cased before matching, so codes stored in any case
                            // reach the same case. The blank and signature checks also compare
                            // without case.
                            switch (formField.FieldCode.ToLower())
                            {
                                case "signaturedate":
                                    // Uses the local current date in the short format of the
                                    // current culture, so the text depends on the regional
                                    // settings of the machine running the job.
                                    val = DateTime.Now.ToShortDateString();
                                    break;
                                case "employername":
                                case "companyname":
                                    // Each header field prefers the form's value and falls back to
                                    // the company record when the form value is null or empty.
                                    val = !string.IsNullOrEmpty(Form.Name) ? Form.Name : Company.Name;
                                    break;
                                case "employerein":
                                case "companyein":
                                    val = !string.IsNullOrEmpty(Form.Ein) ? Form.Ein : Company.Ein;
                                    break;
                                case "employeraddress":
                                case "companyaddress":
                                    // Address2 is appended after a space only when present.
                                    // Address2 is always read from the form, even when Address1
                                    // came from the company.
                                    val = !string.IsNullOrEmpty(Form.Address1) ? Form.Address1 : Company.Address1;
                                    // Example: form Address1 A and form Address2 B give A B. With
                                    // form Address1 empty, company Address1 C and form Address2 B,
                                    // the result is C B.
                                    if (string.IsNullOrEmpty(Form.Address2)) break;
                                    val += (" " + Form.Address2);
                                    break;
                                case "employercity":
                                case "companycity":
                                    val = !string.IsNullOrEmpty(Form.City) ? Form.City : Company.City;
                                    break;
                                case "employerstate":
                                case "companystate":
                                    val = !string.IsNullOrEmpty(Form.State) ? Form.State : Company.State;
                                    break;
                                case "employerzip":
                                case "companyzip":
                                    val = !string.IsNullOrEmpty(Form.Zip) ? Form.Zip : Company.Zip;
                                    break;
                                case "transmittername":
                                case "transmitter":
                                    // Without an existing preparer record, the transmitter name
                                    // stays blank.
                                    if (Preparer == null || !Preparer.IsExistingEntity) break;
                                    // A stored preparer with an empty TransmitterContact also
                                    // leaves the field blank, because this code has no company
                                    // fallback.
                                    val = Preparer.TransmitterContact;
                                    break;
                                case "companycontact":
                                case "contactname":
                                    // The first contact's full name is used when there is one. The
                                    // company's first contact is used when there are no contacts
                                    // or the name is empty.
                                    if (Contacts.Count > 0)
                                    {
                                        // Only the first contact in the list is ever consulted.
                                        // Later contacts are ignored even when the first has an
                                        // empty name.
                                        val = Contacts[0].FullName;
                                    }
                                    if (!string.IsNullOrEmpty(val)) break;
                                    val = Company.Contact1;
                                    break;
                                case "companyphone":
                                case "contactphone":
                                    // Val is empty on entry to every case, so this reduces to a
                                    // contact-count test: the first contact's work phone when any
                                    // contact exists, and the company phone when there is no
                                    // contact or its work phone is empty.
                                    if (Contacts.Count > 0 && string.IsNullOrEmpty(val))
                                    {
                                        val = Contacts[0].WorkPhone;
                                    }
                                    if (!string.IsNullOrEmpty(val)) break;
                                    val = Company.Phone;
                                    break;
                                case "transmitterphone":
                                    // The preparer phone is used first, then the company phone.
                                    if (Preparer != null && Preparer.IsExistingEntity && string.IsNullOrEmpty(val))
                                    {
                                        val = Preparer.PreparerPhone;
                                    }
                                    if (!string.IsNullOrEmpty(val)) break;
                                    val = Company.Phone;
                                    break;
                                case "transmittertitle":
                                case "contacttitle":
                                    // The preparer's title is used first, then the title of the
                                    // first contact.
                                    if (Preparer != null && Preparer.IsExistingEntity)
                                    {
                                        val = Preparer.TransmitterTitle;
                                    }
                                    if (!string.IsNullOrEmpty(val)) break;
                                    val = Contacts[0].Title;
                                    break;
                                case "ale_formcount":
                                case "submissionformcount":
                                case "formcount":
                                    // Mini service reports the number of employee coverage rows.
                                    // Otherwise the stored FTE count is used.
                                    if (svc.ServiceLevel.ToLower() == "mini")
                                    {
                                        val = EmployeeCoverage.Count.ToString();
                                        break;
                                    }
                                    // The stored count is written as text. After a recalculation
                                    // it is the count set above or a non-zero value kept from
                                    // before.
                                    val = Form.FTECount.ToString();
                                    break;
                                case "qualifyingoffermethod":
                                    // Each of these option boxes takes an X when its AcaInfo flag
                                    // converts to true and stays blank otherwise. An empty val is
                                    // never written, so the template's box stays as printed.
                                    val = (AcaInfo.OfferQualifying.ToBool()) ? "X" : "";
                                    break;
                                case "section4980h":
                                    val = (AcaInfo.OfferQOTransition.ToBool()) ? "X" : "";
                                    break;
                                case "transitionrelief":
                                    // The transition option is accepted only for tax year 2015. In
                                    // any other year the box is left blank and an error is logged
                                    // for the company.
                                    if (AcaInfo.OfferTransition.ToBool())
                                    {
                                        // Example: the option set with YearEnd in 2016 blanks the
                                        // box and adds one error naming AcaInfo.Co each time a
                                        // field with this code is met, including on repeated
                                        // pages.
                                        if (YearEnd.Year != 2015)
                                        {
                                            val = "";
                                            logMessage = string.Format("Invalid option on line 22 for company '{0}'. Option B valid only in Tax Year 2015.", AcaInfo.Co);
                                            logMessages.Add(new JobLoggerUtility(logMessage, JobLoggerUtility.ProgressLogLevel.Error));
                                            break;
                                        }
                                    }
                                    // Reached when the option is off, or when it is on and the
                                    // year is 2015. Only the second case gives an X.
                                    val = (AcaInfo.OfferTransition.ToBool()) ? "X" : "";
                                    break;
                                case "98percent":
                                    val = (AcaInfo.OfferPercent.ToBool()) ? "X" : "";
                                    break;
                                case "authorativetransmitter":
                                    val = (AcaInfo.AuthoritativeTransmitter.ToBool()) ? "X" : "";
                                    break;
                                // The ALE yes/no boxes are exclusive. Exactly one gets an "X" from
                                // the aggregate group flag.
                                case "ale_no":
                                    val = (Form.AggregateGroup.ToBool()) ? "" : "X";
                                    break;
                                case "ale_yes":
                                    val = (Form.AggregateGroup.ToBool()) ? "X" : "";
                                    break;
                                // All-12-months yes/no boxes are exclusive, driven by the
                                // qualifying offer found among the plans.
                                case "all12_a_yes":
                                    val = (qualifyingOffer) ? "X" : "";
                                    break;
                                case "all12_a_no":
                                    val = (qualifyingOffer) ? "" : "X";
                                    break;
                                case "all12_b":
                                    ALEMonthlyInfo ftelocal = monthlyInfo.Where(m => m.month == 0).FirstOrDefault();
                                    if (ftelocal != null)
                                    {
                                        val = ftelocal.ftecount.ToString();
                                    }
                                    break;
                                case "all12_c":
                                    ALEMonthlyInfo empcount = monthlyInfo.Where(m => m.month == 0).FirstOrDefault();
                                    if (empcount != null)
                                    {
                                        val = empcount.count.ToString();
                                    }
                                    break;
                                case "all12_d":
                                    ALEMonthlyInfo ifsame = monthlyInfo.Where(m => m.month == 0).FirstOrDefault();
                                    if (ifsame != null)
                                    {
                                        val = ifsame.aggregatedGroupIndicator ? "X" : "";
                                    }
                                    break;
                                case "all12_e":
                                    ALEMonthlyInfo relief = monthlyInfo.Where(m => m.month == 0).FirstOrDefault();
                                    if (relief != null)
                                    {
                                        val = relief.section4980HTransitionRelief;
                                    }
                                    break;
                                // Monthly box a: "yes" needs coverage offered that month and no
                                // all-12-months offer. "No" needs neither, so when qualifyingOffer
                                // is set both monthly boxes stay blank. The pattern repeats for
                                // months 2 to 12.
                                case "01_a_yes":
                                    // Example for month 1: coverage offered and no all-year offer
                                    // gives an X in the yes box and blank in the no box, and with
                                    // nothing offered and no all-year offer the X moves to the no
                                    // box.
                                    ALEMonthlyInfo yes1 = monthlyInfo.Where(m => m.month == 1).FirstOrDefault();
                                    if (yes1 != null)
                                    {
                                        val = (yes1.offeredMinEssentialCoverage && !qualifyingOffer) ? "X" : "";
                                    }
                                    break;
                                case "01_a_no":
                                    // With qualifyingOffer false, the two month 1 boxes always
                                    // hold exactly one X between them, because
                                    // offeredMinEssentialCoverage is a plain true or false.
                                    ALEMonthlyInfo no1 = monthlyInfo.Where(m => m.month == 1).FirstOrDefault();
                                    if (no1 != null)
                                    {
                                        val = (no1.offeredMinEssentialCoverage || qualifyingOffer) ? "" : "X";
                                    }
                                    break;
                                // Boxes b to e for each month show the FTE count, the total count,
                                // the aggregated group flag and the relief code from that month's
                                // entry.
                                case "01_b":
                                    ALEMonthlyInfo fte1 = monthlyInfo.Where(m => m.month == 1).FirstOrDefault();
                                    if (fte1 != null)
                                    {
                                        // Counts are longs turned into text, so a month with no
                                        // counted rows writes 0 rather than leaving the box blank.
                                        val = fte1.ftecount.ToString();
                                    }
                                    break;
                                case "01_c":
                                    ALEMonthlyInfo count1 = monthlyInfo.Where(m => m.month == 1).FirstOrDefault();
                                    if (count1 != null)
                                    {
                                        // Example: five rows for month 1, one excluded and one
                                        // with 0 pay periods, give a count of 3.
                                        val = count1.count.ToString();
                                    }
                                    break;
                                case "01_d":
                                    ALEMonthlyInfo isagroup1 = monthlyInfo.Where(m => m.month == 1).FirstOrDefault();
                                    if (isagroup1 != null)
                                    {
                                        // With an aggregated group every month's d box gets an X.
                                        // Otherwise the empty string leaves it unwritten.
                                        val = isagroup1.aggregatedGroupIndicator ? "X" : "";
                                    }
                                    break;
                                case "01_e":
                                    ALEMonthlyInfo relief1 = monthlyInfo.Where(m => m.month == 1).FirstOrDefault();
                                    if (relief1 != null)
                                    {
                                        // When the relief code is empty, val is empty and the box
                                        // is not written, which always happens without the
                                        // transition option.
                                        val = relief1.section4980HTransitionRelief;
                                    }
                                    break;

                                // Each month's cases repeat the month 1 logic with their own month
                                // number, so a change to one month's rule must be made in all
                                // twelve blocks to keep the months consistent.
                                case "02_a_yes":
                                    ALEMonthlyInfo yes2 = monthlyInfo.Where(m => m.month == 2).FirstOrDefault();
                                    if (yes2 != null)
                                    {
                                        val = (yes2.offeredMinEssentialCoverage && !qualifyingOffer) ? "X" : "";
                                    }
                                    break;
                                case "02_a_no":
                                    ALEMonthlyInfo no2 = monthlyInfo.Where(m => m.month == 2).FirstOrDefault();
                                    if (no2 != null)
                                    {
                                        val = (no2.offeredMinEssentialCoverage || qualifyingOffer) ? "" : "X";
                                    }
                                    break;
                                case "02_b":
                                    ALEMonthlyInfo fte2 = monthlyInfo.Where(m => m.month == 2).FirstOrDefault();
                                    if (fte2 != null)
                                    {
                                        val = fte2.ftecount.ToString();
                                    }
                                    break;
                                case "02_c":
                                    ALEMonthlyInfo count2 = monthlyInfo.Where(m => m.month == 2).FirstOrDefault();
                                    if (count2 != null)
                                    {
                                        val = count2.count.ToString();
                                    }
                                    break;
                                case "02_d":
                                    ALEMonthlyInfo isagroup2 = monthlyInfo.Where(m => m.month == 2).FirstOrDefault();
                                    if (isagroup2 != null)
                                    {
                                        val = isagroup2.aggregatedGroupIndicator ? "X" : "";
                                    }
                                    break;
                                case "02_e":
                                    ALEMonthlyInfo relief2 = monthlyInfo.Where(m => m.month == 2).FirstOrDefault();
                                    if (relief2 != null)
                                    {
                                        val = relief2.section4980HTransitionRelief;
                                    }
                                    break;
                                case "03_a_yes":
                                    // Month 3 reads its own entry. Its offer flag came from the
                                    // plan list for that month of the form year, so the March a
                                    // boxes do not change when only affordability rows change.
                                    ALEMonthlyInfo yes3 = monthlyInfo.Where(m => m.month == 3).FirstOrDefault();
                                    if (yes3 != null)
                                    {
                                        val = (yes3.offeredMinEssentialCoverage && !qualifyingOffer) ? "X" : "";
                                    }
                                    break;
                                case "03_a_no":
                                    ALEMonthlyInfo no3 = monthlyInfo.Where(m => m.month == 3).FirstOrDefault();
                                    if (no3 != null)
                                    {
                                        val = (no3.offeredMinEssentialCoverage || qualifyingOffer) ? "" : "X";
                                    }
                                    break;
                                case "03_b":
                                    // Example: March rows with the FTE flag and 1, 2 and 0 pay
                                    // periods give ftecount 2, and the zero-period row counts in
                                    // neither box.
                                    ALEMonthlyInfo fte3 = monthlyInfo.Where(m => m.month == 3).FirstOrDefault();
                                    if (fte3 != null)
                                    {
                                        val = fte3.ftecount.ToString();
                                    }
                                    break;
                                case "03_c":
                                    ALEMonthlyInfo count3 = monthlyInfo.Where(m => m.month == 3).FirstOrDefault();
                                    if (count3 != null)
                                    {
                                        val = count3.count.ToString();
                                    }
                                    break;
                                case "03_d":
                                    ALEMonthlyInfo isagroup3 = monthlyInfo.Where(m => m.month == 3).FirstOrDefault();
                                    if (isagroup3 != null)
                                    {
                                        val = isagroup3.aggregatedGroupIndicator ? "X" : "";
                                    }
                                    break;
                                case "03_e":
                                    ALEMonthlyInfo relief3 = monthlyInfo.Where(m => m.month == 3).FirstOrDefault();
                                    if (relief3 != null)
                                    {
                                        val = relief3.section4980HTransitionRelief;
                                    }
                                    break;
                                case "04_a_yes":
                                    ALEMonthlyInfo yes4 = monthlyInfo.Where(m => m.month == 4).FirstOrDefault();
                                    if (yes4 != null)
                                    {
                                        val = (yes4.offeredMinEssentialCoverage && !qualifyingOffer) ? "X" : "";
                                    }
                                    break;
                                case "04_a_no":
                                    ALEMonthlyInfo no4 = monthlyInfo.Where(m => m.month == 4).FirstOrDefault();
                                    if (no4 != null)
                                    {
                                        val = (no4.offeredMinEssentialCoverage || qualifyingOffer) ? "" : "X";
                                    }
                                    break;
                                case "04_b":
                                    ALEMonthlyInfo fte4 = monthlyInfo.Where(m => m.month == 4).FirstOrDefault();
                                    if (fte4 != null)
                                    {
                                        val = fte4.ftecount.ToString();
                                    }
                                    break;
                                case "04_c":
                                    ALEMonthlyInfo count4 = monthlyInfo.Where(m => m.month == 4).FirstOrDefault();
                                    if (count4 != null)
                                    {
                                        val = count4.count.ToString();
                                    }
                                    break;
                                case "04_d":
                                    ALEMonthlyInfo isagroup4 = monthlyInfo.Where(m => m.month == 4).FirstOrDefault();
                                    if (isagroup4 != null)
                                    {
                                        val = isagroup4.aggregatedGroupIndicator ? "X" : "";
                                    }
                                    break;
                                case "04_e":
                                    ALEMonthlyInfo relief4 = monthlyInfo.Where(m => m.month == 4).FirstOrDefault();
                                    if (relief4 != null)
                                    {
                                        val = relief4.section4980HTransitionRelief;
                                    }
                                    break;
                                case "05_a_yes":
                                    // FirstOrDefault returns null only when monthlyInfo has no
                                    // entry for the month, which happens for every month when the
                                    // form code does not end in C.
                                    ALEMonthlyInfo yes5 = monthlyInfo.Where(m => m.month == 5).FirstOrDefault();
                                    if (yes5 != null)
                                    {
                                        val = (yes5.offeredMinEssentialCoverage && !qualifyingOffer) ? "X" : "";
                                    }
                                    break;
                                case "05_a_no":
                                    ALEMonthlyInfo no5 = monthlyInfo.Where(m => m.month == 5).FirstOrDefault();
                                    if (no5 != null)
                                    {
                                        val = (no5.offeredMinEssentialCoverage || qualifyingOffer) ? "" : "X";
                                    }
                                    break;
                                case "05_b":
                                    ALEMonthlyInfo fte5 = monthlyInfo.Where(m => m.month == 5).FirstOrDefault();
                                    if (fte5 != null)
                                    {
                                        val = fte5.ftecount.ToString();
                                    }
                                    break;
                                case "05_c":
                                    ALEMonthlyInfo count5 = monthlyInfo.Where(m => m.month == 5).FirstOrDefault();
                                    if (count5 != null)
                                    {
                                        val = count5.count.ToString();
                                    }
                                    break;
                                case "05_d":
                                    ALEMonthlyInfo isagroup5 = monthlyInfo.Where(m => m.month == 5).FirstOrDefault();
                                    if (isagroup5 != null)
                                    {
                                        val = isagroup5.aggregatedGroupIndicator ? "X" : "";
                                    }
                                    break;
                                case "05_e":
                                    ALEMonthlyInfo relief5 = monthlyInfo.Where(m => m.month == 5).FirstOrDefault();
                                    if (relief5 != null)
                                    {
                                        val = relief5.section4980HTransitionRelief;
                                    }
                                    break;
                                case "06_a_yes":
                                    // Monthly codes are matched after ToLower, so a template code
                                    // such as 06_A_YES reaches this case too. A code written
                                    // without the leading zero, such as 6_a_yes, matches no case
                                    // and the field stays blank.
                                    ALEMonthlyInfo yes6 = monthlyInfo.Where(m => m.month == 6).FirstOrDefault();
                                    if (yes6 != null)
                                    {
                                        val = (yes6.offeredMinEssentialCoverage && !qualifyingOffer) ? "X" : "";
                                    }
                                    break;
                                case "06_a_no":
                                    ALEMonthlyInfo no6 = monthlyInfo.Where(m => m.month == 6).FirstOrDefault();
                                    if (no6 != null)
                                    {
                                        val = (no6.offeredMinEssentialCoverage || qualifyingOffer) ? "" : "X";
                                    }
                                    break;
                                case "06_b":
                                    ALEMonthlyInfo fte6 = monthlyInfo.Where(m => m.month == 6).FirstOrDefault();
                                    if (fte6 != null)
                                    {
                                        val = fte6.ftecount.ToString();
                                    }
                                    break;
                                case "06_c":
                                    ALEMonthlyInfo count6 = monthlyInfo.Where(m => m.month == 6).FirstOrDefault();
                                    if (count6 != null)
                                    {
                                        val = count6.count.ToString();
                                    }
                                    break;
                                case "06_d":
                                    ALEMonthlyInfo isagroup6 = monthlyInfo.Where(m => m.month == 6).FirstOrDefault();
                                    if (isagroup6 != null)
                                    {
                                        val = isagroup6.aggregatedGroupIndicator ? "X" : "";
                                    }
                                    break;
                                case "06_e":
                                    // Example: with the transition option on and a combined count
                                    // of 120, every month including June shows B.
                                    ALEMonthlyInfo relief6 = monthlyInfo.Where(m => m.month == 6).FirstOrDefault();
                                    if (relief6 != null)
                                    {
                                        val = relief6.section4980HTransitionRelief;
                                    }
                                    break;
                                case "07_a_yes":
                                    ALEMonthlyInfo yes7 = monthlyInfo.Where(m => m.month == 7).FirstOrDefault();
                                    if (yes7 != null)
                                    {
                                        val = (yes7.offeredMinEssentialCoverage && !qualifyingOffer) ? "X" : "";
                                    }
                                    break;
                                case "07_a_no":
                                    ALEMonthlyInfo no7 = monthlyInfo.Where(m => m.month == 7).FirstOrDefault();
                                    if (no7 != null)
                                    {
                                        val = (no7.offeredMinEssentialCoverage || qualifyingOffer) ? "" : "X";
                                    }
                                    break;
                                case "07_b":
                                    ALEMonthlyInfo fte7 = monthlyInfo.Where(m => m.month == 7).FirstOrDefault();
                                    if (fte7 != null)
                                    {
                                        val = fte7.ftecount.ToString();
                                    }
                                    break;
                                case "07_c":
                                    ALEMonthlyInfo count7 = monthlyInfo.Where(m => m.month == 7).FirstOrDefault();
                                    if (count7 != null)
                                    {
                                        val = count7.count.ToString();
                                    }
                                    break;
                                case "07_d":
                                    // The d box reads aggregatedGroupIndicator, which was copied
                                    // from Form.AggregateGroup when the entry was built, so it
                                    // agrees with the ale_yes box on the same run.
                                    ALEMonthlyInfo isagroup7 = monthlyInfo.Where(m => m.month == 7).FirstOrDefault();
                                    if (isagroup7 != null)
                                    {
                                        val = isagroup7.aggregatedGroupIndicator ? "X" : "";
                                    }
                                    break;
                                case "07_e":
                                    ALEMonthlyInfo relief7 = monthlyInfo.Where(m => m.month == 7).FirstOrDefault();
                                    if (relief7 != null)
                                    {
                                        val = relief7.section4980HTransitionRelief;
                                    }
                                    break;
                                case "08_a_yes":
                                    ALEMonthlyInfo yes8 = monthlyInfo.Where(m => m.month == 8).FirstOrDefault();
                                    if (yes8 != null)
                                    {
                                        val = (yes8.offeredMinEssentialCoverage && !qualifyingOffer) ? "X" : "";
                                    }
                                    break;
                                case "08_a_no":
                                    ALEMonthlyInfo no8 = monthlyInfo.Where(m => m.month == 8).FirstOrDefault();
                                    if (no8 != null)
                                    {
                                        val = (no8.offeredMinEssentialCoverage || qualifyingOffer) ? "" : "X";
                                    }
                                    break;
                                case "08_b":
                                    ALEMonthlyInfo fte8 = monthlyInfo.Where(m => m.month == 8).FirstOrDefault();
                                    if (fte8 != null)
                                    {
                                        val = fte8.ftecount.ToString();
                                    }
                                    break;
                                case "08_c":
                                    ALEMonthlyInfo count8 = monthlyInfo.Where(m => m.month == 8).FirstOrDefault();
                                    if (count8 != null)
                                    {
                                        val = count8.count.ToString();
                                    }
                                    break;
                                case "08_d":
                                    ALEMonthlyInfo isagroup8 = monthlyInfo.Where(m => m.month == 8).FirstOrDefault();
                                    if (isagroup8 != null)
                                    {
                                        val = isagroup8.aggregatedGroupIndicator ? "X" : "";
                                    }
                                    break;
                                case "08_e":
                                    ALEMonthlyInfo relief8 = monthlyInfo.Where(m => m.month == 8).FirstOrDefault();
                                    if (relief8 != null)
                                    {
                                        val = relief8.section4980HTransitionRelief;
                                    }
                                    break;
                                case "09_a_yes":
                                    // With qualifyingOffer false, September's yes and no boxes
                                    // hold exactly one X between them, just as in every other
                                    // month.
                                    ALEMonthlyInfo yes9 = monthlyInfo.Where(m => m.month == 9).FirstOrDefault();
                                    if (yes9 != null)
                                    {
                                        val = (yes9.offeredMinEssentialCoverage && !qualifyingOffer) ? "X" : "";
                                    }
                                    break;
                                case "09_a_no":
                                    ALEMonthlyInfo no9 = monthlyInfo.Where(m => m.month == 9).FirstOrDefault();
                                    if (no9 != null)
                                    {
                                        val = (no9.offeredMinEssentialCoverage || qualifyingOffer) ? "" : "X";
                                    }
                                    break;
                                case "09_b":
                                    ALEMonthlyInfo fte9 = monthlyInfo.Where(m => m.month == 9).FirstOrDefault();
                                    if (fte9 != null)
                                    {
                                        val = fte9.ftecount.ToString();
                                    }
                                    break;
                                case "09_c":
                                    ALEMonthlyInfo count9 = monthlyInfo.Where(m => m.month == 9).FirstOrDefault();
                                    if (count9 != null)
                                    {
                                        val = count9.count.ToString();
                                    }
                                    break;
                                case "09_d":
                                    ALEMonthlyInfo isagroup9 = monthlyInfo.Where(m => m.month == 9).FirstOrDefault();
                                    if (isagroup9 != null)
                                    {
                                        val = isagroup9.aggregatedGroupIndicator ? "X" : "";
                                    }
                                    break;
                                case "09_e":
                                    ALEMonthlyInfo relief9 = monthlyInfo.Where(m => m.month == 9).FirstOrDefault();
                                    if (relief9 != null)
                                    {
                                        val = relief9.section4980HTransitionRelief;
                                    }
                                    break;
                                case "10_a_yes":
                                    ALEMonthlyInfo yes10 = monthlyInfo.Where(m => m.month == 10).FirstOrDefault();
                                    if (yes10 != null)
                                    {
                                        val = (yes10.offeredMinEssentialCoverage && !qualifyingOffer) ? "X" : "";
                                    }
                                    break;
                                case "10_a_no":
                                    ALEMonthlyInfo no10 = monthlyInfo.Where(m => m.month == 10).FirstOrDefault();
                                    if (no10 != null)
                                    {
                                        val = (no10.offeredMinEssentialCoverage || qualifyingOffer) ? "" : "X";
                                    }
                                    break;
                                case "10_b":
                                    ALEMonthlyInfo fte10 = monthlyInfo.Where(m => m.month == 10).FirstOrDefault();
                                    if (fte10 != null)
                                    {
                                        val = fte10.ftecount.ToString();
                                    }
                                    break;
                                case "10_c":
                                    ALEMonthlyInfo count10 = monthlyInfo.Where(m => m.month == 10).FirstOrDefault();
                                    if (count10 != null)
                                    {
                                        val = count10.count.ToString();
                                    }
                                    break;
                                case "10_d":
                                    ALEMonthlyInfo isagroup10 = monthlyInfo.Where(m => m.month == 10).FirstOrDefault();
                                    if (isagroup10 != null)
                                    {
                                        val = isagroup10.aggregatedGroupIndicator ? "X" : "";
                                    }
                                    break;
                                case "10_e":
                                    ALEMonthlyInfo relief10 = monthlyInfo.Where(m => m.month == 10).FirstOrDefault();
                                    if (relief10 != null)
                                    {
                                        val = relief10.section4980HTransitionRelief;
                                    }
                                    break;
                                case "11_a_yes":
                                    ALEMonthlyInfo yes11 = monthlyInfo.Where(m => m.month == 11).FirstOrDefault();
                                    if (yes11 != null)
                                    {
                                        val = (yes11.offeredMinEssentialCoverage && !qualifyingOffer) ? "X" : "";
                                    }
                                    break;
                                case "11_a_no":
                                    ALEMonthlyInfo no11 = monthlyInfo.Where(m => m.month == 11).FirstOrDefault();
                                    if (no11 != null)
                                    {
                                        val = (no11.offeredMinEssentialCoverage || qualifyingOffer) ? "" : "X";
                                    }
                                    break;
                                case "11_b":
                                    ALEMonthlyInfo fte11 = monthlyInfo.Where(m => m.month == 11).FirstOrDefault();
                                    if (fte11 != null)
                                    {
                                        val = fte11.ftecount.ToString();
                                    }
                                    break;
                                case "11_c":
                                    ALEMonthlyInfo count11 = monthlyInfo.Where(m => m.month == 11).FirstOrDefault();
                                    if (count11 != null)
                                    {
                                        val = count11.count.ToString();
                                    }
                                    break;
                                case "11_d":
                                    ALEMonthlyInfo isagroup11 = monthlyInfo.Where(m => m.month == 11).FirstOrDefault();
                                    if (isagroup11 != null)
                                    {
                                        val = isagroup11.aggregatedGroupIndicator ? "X" : "";
                                    }
                                    break;
                                case "11_e":
                                    ALEMonthlyInfo relief11 = monthlyInfo.Where(m => m.month == 11).FirstOrDefault();
                                    if (relief11 != null)
                                    {
                                        val = relief11.section4980HTransitionRelief;
                                    }
                                    break;
                                case "12_a_yes":
                                    ALEMonthlyInfo yes12 = monthlyInfo.Where(m => m.month == 12).FirstOrDefault();
                                    if (yes12 != null)
                                    {
                                        val = (yes12.offeredMinEssentialCoverage && !qualifyingOffer) ? "X" : "";
                                    }
                                    break;
                                case "12_a_no":
                                    ALEMonthlyInfo no12 = monthlyInfo.Where(m => m.month == 12).FirstOrDefault();
                                    if (no12 != null)
                                    {
                                        val = (no12.offeredMinEssentialCoverage || qualifyingOffer) ? "" : "X";
                                    }
                                    break;
                                case "12_b":
                                    ALEMonthlyInfo fte12 = monthlyInfo.Where(m => m.month == 12).FirstOrDefault();
                                    if (fte12 != null)
                                    {
                                        val = fte12.ftecount.ToString();
                                    }
                                    break;
                                case "12_c":
                                    ALEMonthlyInfo count12 = monthlyInfo.Where(m => m.month == 12).FirstOrDefault();
                                    if (count12 != null)
                                    {
                                        val = count12.count.ToString();
                                    }
                                    break;
                                case "12_d":
                                    ALEMonthlyInfo isagroup12 = monthlyInfo.Where(m => m.month == 12).FirstOrDefault();
                                    if (isagroup12 != null)
                                    {
                                        val = isagroup12.aggregatedGroupIndicator ? "X" : "";
                                    }
                                    break;
                                case "12_e":
                                    ALEMonthlyInfo relief12 = monthlyInfo.Where(m => m.month == 12).FirstOrDefault();
                                    if (relief12 != null)
                                    {
                                        val = relief12.section4980HTransitionRelief;
                                    }
                                    break;

                                // The ALE member page has 30 rows, each with a name and an EIN.
                                // Fields _36 to _50 take offsets 0 to 14 within the current batch,
                                // and fields _51 to _65 take offsets 15 to 29. The batch starts at
                                // pagecount * 30. Example on the second page (pagecount 1): _36
                                // takes member 30, and _51 takes member 45. The Count check leaves
                                // rows past the end of the list blank.
                                case "employername_36":
                                    // Only this field marks the template as an ALE member page,
                                    // which is what allows the page to repeat below. A template
                                    // without "employername_36" gets a single pass, even if more
                                    // than 30 members exist.
                                    hasAleMemberInfoPages = true;
                                    // Example: with 12 members, pass 0 writes member 0 here. The
                                    // check after the field loop sees 30 + 0 < 12 as false, so no
                                    // second member page is made.
                                    int pagePosition = pagecount * 30;
                                    if (AleMembers.Count > pagePosition)
                                    {
                                        val = AleMembers[pagePosition].Name;
                                    }
                                    break;
                                case "employerein_36":
                                    // The EIN field reads the same index as the name field beside
                                    // it, so a name and its EIN always come from one member
                                    // record.
                                    int pagePositionEin = pagecount * 30;
                                    if (AleMembers.Count > pagePositionEin)
                                    {
                                        val = AleMembers[pagePositionEin].EIN;
                                    }
                                    break;
                                // Second column of the member page: offset 15 within the batch of
                                // 30.
                                case "employername_51":
                                    // Example: 20 members on pass 0 put member 15 here and fill
                                    // the right column down to _55 with member 19. Rows _56 to _65
                                    // stay blank.
                                    int thirdFillpage = 15 + pagecount * 30;
                                    if (AleMembers.Count > thirdFillpage)
                                    {
                                        val = AleMembers[thirdFillpage].Name;
                                    }
                                    break;
                                case "employerein_51":
                                    int fourthFillpage = 15 + pagecount * 30;
                                    if (AleMembers.Count > fourthFillpage)
                                    {
                                        val = AleMembers[fourthFillpage].EIN;
                                    }
                                    break;

                                // Each pair of cases below moves the offset up by one. The
                                // _3x/_4x/_50 fields run from offset 1 to 14, and the matching
                                // _5x/_6x fields run from offset 16 to 29.
                                case "employername_37":
                                    // Example: 31 members. Pass 0 fills both columns with members
                                    // 0 to 29, and the repeat check sees 30 < 31, so pass 1 puts
                                    // member 30 in _36 and leaves this row and all later rows
                                    // blank, since 31 > 31 is false.
                                    int pagePosition1 = 1 + pagecount * 30;
                                    if (AleMembers.Count > pagePosition1)
                                    {
                                        val = AleMembers[pagePosition1].Name;
                                    }
                                    break;
                                case "employerein_37":
                                    int pagePositionEin1 = 1 + pagecount * 30;
                                    if (AleMembers.Count > pagePositionEin1)
                                    {
                                        val = AleMembers[pagePositionEin1].EIN;
                                    }
                                    break;
                                case "employername_52":
                                    int thirdFillpage1 = 16 + pagecount * 30;
                                    if (AleMembers.Count > thirdFillpage1)
                                    {
                                        val = AleMembers[thirdFillpage1].Name;
                                    }
                                    break;
                                case "employerein_52":
                                    int fourthFillpage1 = 16 + pagecount * 30;
                                    if (AleMembers.Count > fourthFillpage1)
                                    {
                                        val = AleMembers[fourthFillpage1].EIN;
                                    }
                                    break;

                                case "employername_38":
                                    // Offset 2 lands on member 2 on pass 0, member 32 on pass 1
                                    // and member 62 on pass 2. With exactly 2 members the Count
                                    // test fails, because 2 > 2 is false, and the row stays blank.
                                    int pagePosition2 = 2 + pagecount * 30;
                                    if (AleMembers.Count > pagePosition2)
                                    {
                                        val = AleMembers[pagePosition2].Name;
                                    }
                                    break;
                                case "employerein_38":
                                    int pagePositionEin2 = 2 + pagecount * 30;
                                    if (AleMembers.Count > pagePositionEin2)
                                    {
                                        val = AleMembers[pagePositionEin2].EIN;
                                    }
                                    break;
                                case "employername_53":
                                    int thirdFillpage2 = 17 + pagecount * 30;
                                    if (AleMembers.Count > thirdFillpage2)
                                    {
                                        val = AleMembers[thirdFillpage2].Name;
                                    }
                                    break;
                                case "employerein_53":
                                    int fourthFillpage2 = 17 + pagecount * 30;
                                    if (AleMembers.Count > fourthFillpage2)
                                    {
                                        val = AleMembers[fourthFillpage2].EIN;
                                    }
                                    break;

                                case "employername_39":
                                    // Offset 3 lands on members 3, 33 and 63 on passes 0, 1 and 2.
                                    // Each pass needs more members than the index for the row to
                                    // be filled.
                                    int pagePosition3 = 3 + pagecount * 30;
                                    if (AleMembers.Count > pagePosition3)
                                    {
                                        val = AleMembers[pagePosition3].Name;
                                    }
                                    break;
                                case "employerein_39":
                                    int pagePositionEin3 = 3 + pagecount * 30;
                                    if (AleMembers.Count > pagePositionEin3)
                                    {
                                        val = AleMembers[pagePositionEin3].EIN;
                                    }
                                    break;
                                case "employername_54":
                                    int thirdFillpage3 = 18 + pagecount * 30;
                                    if (AleMembers.Count > thirdFillpage3)
                                    {
                                        val = AleMembers[thirdFillpage3].Name;
                                    }
                                    break;
                                case "employerein_54":
                                    int fourthFillpage3 = 18 + pagecount * 30;
                                    if (AleMembers.Count > fourthFillpage3)
                                    {
                                        val = AleMembers[fourthFillpage3].EIN;
                                    }
                                    break;

                                case "employername_40":
                                    // Offset 4. The EIN case below must use the same offset, or a
                                    // name and an EIN from different members would share a row.
                                    int pagePosition4 = 4 + pagecount * 30;
                                    if (AleMembers.Count > pagePosition4)
                                    {
                                        val = AleMembers[pagePosition4].Name;
                                    }
                                    break;
                                case "employerein_40":
                                    int pagePositionEin4 = 4 + pagecount * 30;
                                    if (AleMembers.Count > pagePositionEin4)
                                    {
                                        val = AleMembers[pagePositionEin4].EIN;
                                    }
                                    break;
                                case "employername_55":
                                    int thirdFillpage4 = 19 + pagecount * 30;
                                    if (AleMembers.Count > thirdFillpage4)
                                    {
                                        val = AleMembers[thirdFillpage4].Name;
                                    }
                                    break;
                                case "employerein_55":
                                    int fourthFillpage4 = 19 + pagecount * 30;
                                    if (AleMembers.Count > fourthFillpage4)
                                    {
                                        val = AleMembers[fourthFillpage4].EIN;
                                    }
                                    break;

                                case "employername_41":
                                    // Example: pass 2 (pagecount 2) puts member 65 in _41 when at
                                    // least 66 members exist.
                                    int pagePosition5 = 5 + pagecount * 30;
                                    if (AleMembers.Count > pagePosition5)
                                    {
                                        val = AleMembers[pagePosition5].Name;
                                    }
                                    break;
                                case "employerein_41":
                                    int pagePositionEin5 = 5 + pagecount * 30;
                                    if (AleMembers.Count > pagePositionEin5)
                                    {
                                        val = AleMembers[pagePositionEin5].EIN;
                                    }
                                    break;
                                case "employername_56":
                                    int thirdFillpage5 = 20 + pagecount * 30;
                                    if (AleMembers.Count > thirdFillpage5)
                                    {
                                        val = AleMembers[thirdFillpage5].Name;
                                    }
                                    break;
                                case "employerein_56":
                                    int fourthFillpage5 = 20 + pagecount * 30;
                                    if (AleMembers.Count > fourthFillpage5)
                                    {
                                        val = AleMembers[fourthFillpage5].EIN;
                                    }
                                    break;

                                case "employername_42":
                                    int pagePosition6 = 6 + pagecount * 30;
                                    if (AleMembers.Count > pagePosition6)
                                    {
                                        val = AleMembers[pagePosition6].Name;
                                    }
                                    break;
                                case "employerein_42":
                                    int pagePositionEin6 = 6 + pagecount * 30;
                                    if (AleMembers.Count > pagePositionEin6)
                                    {
                                        val = AleMembers[pagePositionEin6].EIN;
                                    }
                                    break;
                                case "employername_57":
                                    int thirdFillpage6 = 21 + pagecount * 30;
                                    if (AleMembers.Count > thirdFillpage6)
                                    {
                                        val = AleMembers[thirdFillpage6].Name;
                                    }
                                    break;
                                case "employerein_57":
                                    int fourthFillpage6 = 21 + pagecount * 30;
                                    if (AleMembers.Count > fourthFillpage6)
                                    {
                                        val = AleMembers[fourthFillpage6].EIN;
                                    }
                                    break;

                                case "employername_43":
                                    // Offset 7. The left column stops at offset 14 in _50 and the
                                    // right column resumes at 15 in _51, so each page lists
                                    // members in column order.
                                    int pagePosition7 = 7 + pagecount * 30;
                                    if (AleMembers.Count > pagePosition7)
                                    {
                                        val = AleMembers[pagePosition7].Name;
                                    }
                                    break;
                                case "employerein_43":
                                    int pagePositionEin7 = 7 + pagecount * 30;
                                    if (AleMembers.Count > pagePositionEin7)
                                    {
                                        val = AleMembers[pagePositionEin7].EIN;
                                    }
                                    break;
                                case "employername_58":
                                    int thirdFillpage7 = 22 + pagecount * 30;
                                    if (AleMembers.Count > thirdFillpage7)
                                    {
                                        val = AleMembers[thirdFillpage7].Name;
                                    }
                                    break;
                                case "employerein_58":
                                    int fourthFillpage7 = 22 + pagecount * 30;
                                    if (AleMembers.Count > fourthFillpage7)
                                    {
                                        val = AleMembers[fourthFillpage7].EIN;
                                    }
                                    break;

                                case "employername_44":
                                    int pagePosition8 = 8 + pagecount * 30;
                                    if (AleMembers.Count > pagePosition8)
                                    {
                                        val = AleMembers[pagePosition8].Name;
                                    }
                                    break;
                                case "employerein_44":
                                    int pagePositionEin8 = 8 + pagecount * 30;
                                    if (AleMembers.Count > pagePositionEin8)
                                    {
                                        val = AleMembers[pagePositionEin8].EIN;
                                    }
                                    break;
                                case "employername_59":
                                    int thirdFillpage8 = 23 + pagecount * 30;
                                    if (AleMembers.Count > thirdFillpage8)
                                    {
                                        val = AleMembers[thirdFillpage8].Name;
                                    }
                                    break;
                                case "employerein_59":
                                    int fourthFillpage8 = 23 + pagecount * 30;
                                    if (AleMembers.Count > fourthFillpage8)
                                    {
                                        val = AleMembers[fourthFillpage8].EIN;
                                    }
                                    break;

                                case "employername_45":
                                    // Example: 40 members on pass 1 give _45 member 39, the last
                                    // one. Row _46 and every right-column row on that page stay
                                    // blank.
                                    int pagePosition9 = 9 + pagecount * 30;
                                    if (AleMembers.Count > pagePosition9)
                                    {
                                        val = AleMembers[pagePosition9].Name;
                                    }
                                    break;
                                case "employerein_45":
                                    int pagePositionEin9 = 9 + pagecount * 30;
                                    if (AleMembers.Count > pagePositionEin9)
                                    {
                                        val = AleMembers[pagePositionEin9].EIN;
                                    }
                                    break;
                                case "employername_60":
                                    int thirdFillpage9 = 24 + pagecount * 30;
                                    if (AleMembers.Count > thirdFillpage9)
                                    {
                                        val = AleMembers[thirdFillpage9].Name;
                                    }
                                    break;
                                case "employerein_60":
                                    int fourthFillpage9 = 24 + pagecount * 30;
                                    if (AleMembers.Count > fourthFillpage9)
                                    {
                                        val = AleMembers[fourthFillpage9].EIN;
                                    }
                                    break;

                                case "employername_46":
                                    int pagePosition10 = 10 + pagecount * 30;
                                    if (AleMembers.Count > pagePosition10)
                                    {
                                        val = AleMembers[pagePosition10].Name;
                                    }
                                    break;
                                case "employerein_46":
                                    int pagePositionEin10 = 10 + pagecount * 30;
                                    if (AleMembers.Count > pagePositionEin10)
                                    {
                                        val = AleMembers[pagePositionEin10].EIN;
                                    }
                                    break;
                                case "employername_61":
                                    int thirdFillpage10 = 25 + pagecount * 30;
                                    if (AleMembers.Count > thirdFillpage10)
                                    {
                                        val = AleMembers[thirdFillpage10].Name;
                                    }
                                    break;
                                case "employerein_61":
                                    int fourthFillpage10 = 25 + pagecount * 30;
                                    if (AleMembers.Count > fourthFillpage10)
                                    {
                                        val = AleMembers[fourthFillpage10].EIN;
                                    }
                                    break;

                                case "employername_47":
                                    int pagePosition11 = 11 + pagecount * 30;
                                    if (AleMembers.Count > pagePosition11)
                                    {
                                        val = AleMembers[pagePosition11].Name;
                                    }
                                    break;
                                case "employerein_47":
                                    int pagePositionEin11 = 11 + pagecount * 30;
                                    if (AleMembers.Count > pagePositionEin11)
                                    {
                                        val = AleMembers[pagePositionEin11].EIN;
                                    }
                                    break;
                                case "employername_62":
                                    int thirdFillpage11 = 26 + pagecount * 30;
                                    if (AleMembers.Count > thirdFillpage11)
                                    {
                                        val = AleMembers[thirdFillpage11].Name;
                                    }
                                    break;
                                case "employerein_62":
                                    int fourthFillpage11 = 26 + pagecount * 30;
                                    if (AleMembers.Count > fourthFillpage11)
                                    {
                                        val = AleMembers[fourthFillpage11].EIN;
                                    }
                                    break;

                                case "employername_48":
                                    int pagePosition12 = 12 + pagecount * 30;
                                    if (AleMembers.Count > pagePosition12)
                                    {
                                        val = AleMembers[pagePosition12].Name;
                                    }
                                    break;
                                case "employerein_48":
                                    int pagePositionEin12 = 12 + pagecount * 30;
                                    if (AleMembers.Count > pagePositionEin12)
                                    {
                                        val = AleMembers[pagePositionEin12].EIN;
                                    }
                                    break;
                                case "employername_63":
                                    int thirdFillpage12 = 27 + pagecount * 30;
                                    if (AleMembers.Count > thirdFillpage12)
                                    {
                                        val = AleMembers[thirdFillpage12].Name;
                                    }
                                    break;
                                case "employerein_63":
                                    int fourthFillpage12 = 27 + pagecount * 30;
                                    if (AleMembers.Count > fourthFillpage12)
                                    {
                                        val = AleMembers[fourthFillpage12].EIN;
                                    }
                                    break;

                                case "employername_49":
                                    // Example: 14 members on pass 0 fill _36 to _49 with members 0
                                    // to 13 and leave _50 and the whole right column blank.
                                    int pagePosition13 = 13 + pagecount * 30;
                                    if (AleMembers.Count > pagePosition13)
                                    {
                                        val = AleMembers[pagePosition13].Name;
                                    }
                                    break;
                                case "employerein_49":
                                    int pagePositionEin13 = 13 + pagecount * 30;
                                    if (AleMembers.Count > pagePositionEin13)
                                    {
                                        val = AleMembers[pagePositionEin13].EIN;
                                    }
                                    break;
                                case "employername_64":
                                    int thirdFillpage13 = 28 + pagecount * 30;
                                    if (AleMembers.Count > thirdFillpage13)
                                    {
                                        val = AleMembers[thirdFillpage13].Name;
                                    }
                                    break;
                                case "employerein_64":
                                    int fourthFillpage13 = 28 + pagecount * 30;
                                    if (AleMembers.Count > fourthFillpage13)
                                    {
                                        val = AleMembers[fourthFillpage13].EIN;
                                    }
                                    break;

                                case "employername_50":
                                    // Offset 14 is the last left-column row. With exactly 15
                                    // members it holds the final member and the right column stays
                                    // empty.
                                    int pagePosition14 = 14 + pagecount * 30;
                                    if (AleMembers.Count > pagePosition14)
                                    {
                                        val = AleMembers[pagePosition14].Name;
                                    }
                                    break;
                                case "employerein_50":
                                    int pagePositionEin14 = 14 + pagecount * 30;
                                    if (AleMembers.Count > pagePositionEin14)
                                    {
                                        val = AleMembers[pagePositionEin14].EIN;
                                    }
                                    break;
                                case "employername_65":
                                    // Offset 29 closes the batch, so a page holds members
                                    // pagecount * 30 through pagecount * 30 + 29. Example: with
                                    // exactly 60 members, pass 1 ends here with member 59, and 30
                                    // + 30 < 60 is false, so no third page is made.
                                    int thirdFillpage14 = 29 + pagecount * 30;
                                    if (AleMembers.Count > thirdFillpage14)
                                    {
                                        val = AleMembers[thirdFillpage14].Name;
                                    }
                                    break;
                                case "employerein_65":
                                    int fourthFillpage14 = 29 + pagecount * 30;
                                    if (AleMembers.Count > fourthFillpage14)
                                    {
                                        val = AleMembers[fourthFillpage14].EIN;
                                    }
                                    break;
                                // Only a correction gets the mark. Original forms leave the box
                                // empty.
                                case "iscorrection":
                                    // IsCorrection is read from the current Form, which may be the
                                    // copy reloaded during the recalculation step.
                                    if (Form.IsCorrection.ToBool())
                                    {
                                        val = "X";
                                    }
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The field code, not the PDF field name, goes in the log, so a code
                            // used on several fields logs its failure once for each field.
                            logMessages.Add(new JobLoggerUtility("Failed to process " + formField.FieldCode, JobLoggerUtility.ProgressLogLevel.Error));
                            logMessages.Add(new JobLoggerUtility(ex.Message, JobLoggerUtility.ProgressLogLevel.Error));
                        }
                        // Signature fields are filled with the preparer's signature image, never
                        // with text. When the file path is empty or the file is missing, the field
                        // stays blank.
                        if (formField.FieldCode.EqualsIgnoreCase("signature") || formField.FieldCode.EqualsIgnoreCase("transmittersignature"))
                        {
                            // The switch result is dropped here: val is replaced by the preparer's
                            // signature file path, and that path alone decides whether an image is
                            // placed.
                            val = Preparer != null ? Preparer.PreparerSigFile : "";
                            if (!string.IsNullOrEmpty(val) && File.Exists(val))
                            {
                                string imageFile = val;
                                // Image.GetInstance loads the file as an iTextSharp image, which
                                // is handed to PopulateImageField with the field item, stamper and
                                // template definition.
                                Image image = Image.GetInstance(imageFile); ;
                                if (image != null)
                                {
                                    logMessages.Add(new JobLoggerUtility("Processing Image Field.", JobLoggerUtility.ProgressLogLevel.Debug));
                                    PopulateImageField(item, pdfStamper, taxForm, formField, formField.FormFieldName, image);
                                }
                            }

                        }
                        else if (!string.IsNullOrEmpty(val))
                        {
                            string val_field = val;
                            logMessages.Add(new JobLoggerUtility(string.Format("FormField {2} Field Code {0} Field Value {1}", formField.FieldCode, val_field, formField.FormFieldName), JobLoggerUtility.ProgressLogLevel.Debug));
                            logMessages.Add(new JobLoggerUtility("Format Mask " + formField.FormatMask, JobLoggerUtility.ProgressLogLevel.Debug));
                            // Read only by PopulatePdfField. The flag does not change the value
                            // text.
                            bool ocr = false;

                            // The format mask both formats the value and selects the render mode.
                            // "(ocr)" changes how the text is written, and "(2of5)" or "(3of9)"
                            // encodes it for a barcode font.
                            if (formField.FormatMask.Contains("(ocr)"))
                            {
                                ocr = true;
                            }
                            // The mask is searched for these markers with a case-sensitive
                            // Contains, so a marker written in upper case is not seen.
                            bool is2of5 = formField.FormatMask.Contains("(2of5)");
                            bool is3of9 = formField.FormatMask.Contains("(3of9)");

                            // Barcode encoding runs on the formatted value, not the raw one. If a
                            // mask names both barcodes, Code 39 is applied to the interleaved 2 of
                            // 5 output.
                            string value = formField.FormatFieldValue(val_field);
                            if (is2of5)
                            {
                                logMessages.Add(new JobLoggerUtility("Encoding 2 of 5 BarCode - " + value, JobLoggerUtility.ProgressLogLevel.Information));
                                FontEncoder encoder = new FontEncoder();
                                string barCode = encoder.I2of5(value);
                                value = barCode;
                            }

                            if (is3of9)
                            {
                                logMessages.Add(new JobLoggerUtility("Encoding 3 of 9 BarCode - " + value, JobLoggerUtility.ProgressLogLevel.Information));
                                FontEncoder encoder = new FontEncoder();
                                string barCode = encoder.Code39(value);
                                value = barCode;
                            }
                            // A value that formats to empty is not written, and this is logged as
                            // a formatting issue at debug level.
                            if (!string.IsNullOrEmpty(value))
                            {
                                logMessages.Add(new JobLoggerUtility(string.Format("{0} {1} : {2}", formField.FieldCode, formField.FormFieldName, value), JobLoggerUtility.ProgressLogLevel.Information));
                                // The ocr flag and the final, possibly barcode-encoded, text go to
                                // PopulatePdfField together with the field item looked up before
                                // the switch.
                                PopulatePdfField(item, pdfStamper, formField, value, ocr);
                            }
                            else if (!string.IsNullOrEmpty(val_field))
                            {
                                // Reached only when formatting turns a non-empty raw value into an
                                // empty one. The raw value is logged and the field is left blank.
                                logMessages.Add(new JobLoggerUtility("FORMATTING ISSUE: " + val_field, JobLoggerUtility.ProgressLogLevel.Debug));
                            }
                        }
                    }
                }
                // The same template is processed again while ALE members remain past the current
                // batch of 30. Decrementing i makes the loop revisit this form index, and
                // pagecount moves the member offset forward. Example with 45 members: pass 0 fills
                // members 0 to 29. Then 30 + 0 < 45, so the form repeats. Pass 1 fills members 30
                // to 44. Then 30 + 30 < 45 is false, so the loop moves on. Only a template
                // carrying the "employername_36" field sets hasAleMemberInfoPages, so other
                // templates are never repeated.
                if (hasAleMemberInfoPages && (30 + (pagecount * 30) < AleMembers.Count))
                {
                    logMessages.Add(new JobLoggerUtility("Incrementing ALE Member Info Page Index", JobLoggerUtility.ProgressLogLevel.Debug));
                    // Undoes the loop's i++ so the next iteration stays on this same template.
                    // Each repeat writes a new output page with a higher pageNo.
                    i--;
                    // Pagecount moves the next pass to the next batch of 30, so pass n covers
                    // members 30n to 30n + 29.
                    pagecount++;
                }
                // Closing the stamper writes the flattened PDF to fos. fos is closed last so that
                // output is complete before the file is released for merging.
                pdfReader.Close();
                pdfStamper.Close();
                fos.Close();

                pageNo++;
            }
            // All page files are merged, in the order they were written, into finalOutputName.
            List<JobLoggerUtility> logMessages2 = CombineMultiplePDFs(outputFiles, finalOutputName, true);
            // Merge messages are added after the page messages, so the returned list stays in
            // processing order.
            foreach (JobLoggerUtility logMessage1 in logMessages2)
            {
                logMessages.Add(logMessage1);
            }
            if (IsPressureSealed)
            {
                foreach (JobLoggerUtility logMessage1 in logMessages2)
                {
                    logMessages.Add(logMessage1);
                }
            }
            // Either flag leads to the same upload of the merged company file. Nothing here treats
            // the company portal and the employee portal differently.
            if (DocumentsPortal || EmployeeDocumentsPortal)
            {
                logMessages.Add(new JobLoggerUtility("Document will be uploaded to the Documents Portal", JobLoggerUtility.ProgressLogLevel.Information));

                string fileName = "{0}.PDF";
                string baseFile = "{0}_{1}_{2}_{3}";
                // Portal name pattern: year_formcode_company_Cor-or-Original.PDF, with spaces in
                // the company code replaced by underscores. Example: year 2016, form code "X",
                // company "AB C", not a correction gives "2016_X_AB_C_Original.PDF". Corrections
                // and originals therefore get separate portal files.
                string partialFileName = string.Format(fileName, string.Format(baseFile,
                    Form.PeriodEnd.ToDate().Year, Form.FormCode, Form.Co.Replace(" ", "_"), Form.IsCorrection.ToBool() ? "Cor" : "Original"));
                // The portal folder comes from DocumentsPortalDirectory for both flags, and
                // Path.Combine inserts a separator only when the folder path lacks one.
                string finalName = Path.Combine(DocumentsPortalDirectory.Path, partialFileName);

                // An existing portal file of the same name is removed first, so the new upload
                // replaces it.
                if (File.Exists(finalName))
                {
                    File.Delete(finalName); // delete it so the copy works
                }
                // Upload happens only when the merge produced the final file. Otherwise the
                // missing file is logged at debug level and nothing is uploaded.
                if (File.Exists(finalOutputName))
                {
                    logMessages.Add(new JobLoggerUtility(string.Format("Company Doc Portal FileName: {0}", finalName), JobLoggerUtility.ProgressLogLevel.Information));

                    // The merged file, not the temp pages, is handed over, together with the short
                    // name and the full portal path built above.
                    AddCompanyDocumentToPortal(finalOutputName, partialFileName, false, finalName);
                }
                else
                {
                    logMessages.Add(new JobLoggerUtility("FinalOutputFile: " + finalOutputName + " does not exist, cannot upload.", JobLoggerUtility.ProgressLogLevel.Debug));
                }

            }
            // The publish date is set only when publishing. The print date is set on every run
            // that reaches this point.
            if (IsPublishing)
            {
                // Both stamps use DateTime.Now.ToString, so the stored text follows the current
                // culture's date and time format.
                Form.PublishDate = DateTime.Now.ToString();
            }
            Form.PrintDate = DateTime.Now.ToString();
            // The save result is not checked here, and the log list is returned either way.
            Form.Save();
            // The list returned here holds the messages from every stage, including the merge and
            // the portal step.
            return logMessages;
        }
    }
}
