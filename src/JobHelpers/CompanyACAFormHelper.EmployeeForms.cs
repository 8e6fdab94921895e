/*
 * Builds the per-employee 1095 PDFs by filling tax-form templates with each employee's coverage,
 * offer, cost and safe-harbor data. The pages for one employee are merged into a single employee
 * file, and all employee files are then merged into one final document. ProduceEmployeeForms walks
 * EmployeeCoverage and joins each employee with DependentCoverage, EmployeeAffordability and
 * Elections by Id. It works out the enrolled months and a self-covered plan, then stamps each
 * template page field by field. Shared state is a page counter that runs across employees and a
 * log list that collects every message. Output files are written under TempDirectory, and the
 * results may also be sent to the document portals.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web.UI;
using System.Linq;

namespace SelleNex.JobProcessors.JobHelpers
{
    public partial class CompanyACAFormHelper
    {

        /// <summary>
        /// Returns the accumulated log entries instead of throwing for most failures; only an
        /// unreadable template copy escapes as an exception. finalOutputName receives the merged
        /// PDF of every employee, and isCorrection only drives the "iscorrection" checkbox field.
        /// </summary>
        public List<JobLoggerUtility> ProduceEmployeeForms(string finalOutputName, bool isCorrection)
        {

            List<JobLoggerUtility> logs = new List<JobLoggerUtility>();
            string progressMessage = "Generating Employee Forms";
            logs.Add(new JobLoggerUtility(progressMessage, JobLoggerUtility.ProgressLogLevel.Information));

            // With no templates the employee loop still runs, but no page is produced. Each
            // employee then goes to the merge with no pages.
            if (EmployeeTaxForms.Count == 0)
            {
                logs.Add(new JobLoggerUtility(
                    $"EmployeeTaxForms is empty. Are rows for the given year present in the tables used to populate it?",
                    JobLoggerUtility.ProgressLogLevel.Warning));
            }

            // A "mini" service level, compared case-insensitively, switches both the coverage flag
            // helpers and the enrolled-month logic below to the mini rules.
            CService service = CService.GetService(Form.Co, "ACA", Form.PeriodEnd.ToDate());
            bool isMini = service.ServiceLevel.ToLower() == "mini";

            List<string> employeeOutputFiles = new List<string>();
            // Runs across all employees, not per employee, so page file names stay distinct over
            // the whole run; it only advances after a page is actually written.
            int employeeStartingPageNumber = 0;
            // When set, the second template page is printed even when its dependent or
            // self-insured rules below would skip it.
            bool printBlank2Page = AcaInfo.PrintBlank1095Page2.ToBool();

            for (int employeeIndex = 0; employeeIndex < EmployeeCoverage.Count; employeeIndex++)
            {
                EmployeeACACoverage employee = EmployeeCoverage[employeeIndex];

                // Employees who chose electronic forms are skipped only when the company setting
                // is on and the job is printing; otherwise they are still produced.
                if (CompanySettings.SkipElectedOnlineEmployees.ToBool() && IsPrinting)
                {
                    var kioskSettings = Elections
                        .Where(e => e.Id == employee.Id)
                        .Take(1).SingleOrDefault();

                    if (kioskSettings != null && kioskSettings.OnlineAcaForms.ToBool())
                    {
                        logs.Add(new JobLoggerUtility(
                            $"Skipping employee {employee.FirstName} {employee.LastName}, receiving form electronically.", 
                            JobLoggerUtility.ProgressLogLevel.Information));
                        continue;
                    }
                }


                // Dependents are matched to the employee by Id; an employee with none starts with
                // an empty list.
                List<EmployeeACACoverageDependents> dependents = DependentCoverage
                    .Where(d => d.Id == employee.Id)
                    .ToList();

                // Masks in place on the objects held by DependentCoverage, keeping the last four
                // characters. Masking an already masked value keeps the same last four, so
                // "XXX-XX-6789" stays "XXX-XX-6789".
                if (MaskSSN)
                    foreach (var d in dependents)
                        if (!string.IsNullOrEmpty(d.Ssn))
                            d.Ssn = $"XXX-XX-{d.Ssn.Substring(d.Ssn.Length - 4)}";

                if (dependents == null)
                    dependents = new List<EmployeeACACoverageDependents>();

                // Despite its name, this holds every affordability row for the employee that has a
                // minimum coverage code, not just one month.
                List<EmployeeACAAffordability> firstMonth = EmployeeAffordability.Where(e=>e.Id == employee.Id && !string.IsNullOrEmpty(e.MinCoverageCode)).ToList();

                if (firstMonth == null) 
                    firstMonth = new List<EmployeeACAAffordability>();

                // Newest month first; e.g. rows for months 3, 11 and 7 end up ordered 11, 7, 3.
                if (firstMonth.Count > 0)
                    firstMonth = firstMonth.OrderByDescending(e => e.Month.ToInt()).ToList();

                if (firstMonth == null)
                    firstMonth = new List<EmployeeACAAffordability>();

                // A dependent-shaped row for the employee, so the employee can be listed as the
                // first covered individual on the form.
                EmployeeACACoverageDependents self = new EmployeeACACoverageDependents();
                self.BirthDate = employee.BirthDate.ToShortDateString();
                // Same masking as the employee SSN field. An SSN shorter than 4 characters is
                // left as it is.
                self.Ssn = MaskedSsn(employee.SSN);
                self.FirstName = employee.FirstName;
                self.LastName = employee.LastName;

                // These three flags come from CompanyACAUtility using the mini flag and the rows
                // above. completeCoverage or fullTimeEmployer puts the employee in the covered
                // list. completeCoverage also gates the second page, and securityCoverage gates
                // the self-insured box and the covered-individual fields on C forms.
                bool completeCoverage = CompanyACAUtility.IsCoveredAtLeastOneMonth(isMini, firstMonth, employee);
                bool fullTimeEmployer = CompanyACAUtility.IsFTEAtLeastOneMonth(isMini, firstMonth);
                bool securityCoverage = CompanyACAUtility.IsOfferedAtLeastOneMonth(isMini, firstMonth, employee);

                // Holds two-digit month numbers ("01" to "12") in which the employee was
                // self-insured under safe-harbor code 2C; the covered-individual month boxes are
                // matched against these strings.
                List<string> enrolledCovered = new List<string>();

                CInsPlan selfCoveredPlan = null;
                // For mini service the plan is the company plan whose Icode is "acamini" (any
                // case), and months are scanned directly from the employee's month properties
                // rather than from affordability rows.
                if (isMini)
                {
                    List<CInsPlan> insPlans = CInsPlan.GetInsurancePlans(Company.Co);
                    selfCoveredPlan = insPlans.Where(m => m.Icode.ToLower() == "acamini").FirstOrDefault();

                    // A month counts only when its safe-harbor code is exactly "2C" and
                    // SelfInsured for that month is true; e.g. such months 3 and 4 give
                    // enrolledCovered ["03","04"] and set self.Month3 and self.Month4.
                    for (int i = 1; i <= 12; i++)
                    {
                        string safeHarborCode = employee.GetPropertySafe($"Month{i}SafeHarborCode");
                        if (!string.IsNullOrEmpty(safeHarborCode) && employee.GetProperty($"SelfInsured{i}").ToBool() && safeHarborCode == "2C")
                        {
                            enrolledCovered.Add(i.ToString().PadLeft(2, '0'));
                            self.SetProperty($"Month{i}", employee.GetProperty($"SelfInsured{i}"));
                        }
                    }
                }
                else
                {
                    // Every row whose actual coverage level is not waived or none copies the
                    // month's self-insured flag onto the employee row, even when the month is not
                    // 2C.
                    foreach (EmployeeACAAffordability e in firstMonth)
                    {
                        if (e.ActCoverageLevel.ToLower() != "waived" && e.ActCoverageLevel.ToLower() != "none")
                        {
                            self.SetProperty($"Month{e.Month}", employee.GetProperty($"SelfInsured{e.Month}"));
                        }
                        // A month is added to enrolledCovered only when it is self-insured, coded
                        // 2C and not waived or none. e.Month is a string, so "7" is padded to
                        // "07".
                        if (employee.GetProperty($"SelfInsured{e.Month}").ToBool() && employee.GetProperty($"Month{e.Month}SafeHarborCode") == "2C" && e.ActCoverageLevel.ToLower() != "waived" && e.ActCoverageLevel.ToLower() != "none")
                            enrolledCovered.Add(e.Month.PadLeft(2, '0'));
                    }

                    // The distinct minimum coverage codes across the rows are the candidate plan
                    // Icodes used to pick the self-covered plan.
                    List<string> possiblePlans = firstMonth.Select(s => s.MinCoverageCode).Distinct().ToList();

                    if (possiblePlans == null)
                        possiblePlans = new List<string>();

                    if (possiblePlans.Count > 0)
                    {
                        // With one candidate, the plan is looked up in InsurancePlans by exact
                        // Icode; no match leaves selfCoveredPlan null and the provider fields
                        // blank.
                        if (possiblePlans.Count == 1)
                        {
                            var finalCandidate = InsurancePlans.Where(i => i.Icode.Equals(possiblePlans[0])).Take(1).SingleOrDefault();
                            selfCoveredPlan = finalCandidate;
                        }
                        else
                        {
                            // With several candidates, the company's plans are kept if they start
                            // in the YearEnd year or do not end before it, ordered by start date,
                            // and the earliest one whose Icode is a candidate wins. For example,
                            // candidates A and B with B starting earlier select B.
                            List<CInsPlan> insPlans = CInsPlan.GetInsurancePlans(employee.Co);
                            insPlans = insPlans
                                .Where(i => i.StartDate.ToDate().Year == this.YearEnd.Year || !(i.EndDate.ToDate().Year < this.YearEnd.Year))
                                .OrderBy(o => o.StartDate.ToDate()).ToList();

                            foreach (var p in insPlans)
                            {
                                if (possiblePlans.Contains(p.Icode))
                                {
                                    selfCoveredPlan = p;
                                    break;
                                }
                            }
                        }
                    }
                }

                int enrolledCoveredCount = enrolledCovered.Count;
                // True for 1 to 11 enrolled months; with all 12 or none it is false, which changes
                // how the covered-individual month boxes are filled.
                bool hasPartialEnrolldOffers = enrolledCovered.Count > 0 && enrolledCovered.Count < 12;

                // Inserting at index 0 makes covered1 on the form refer to the employee, shifting
                // every dependent down by one slot.
                if (completeCoverage || fullTimeEmployer)
                    dependents.Insert(0, self);

                progressMessage = $"Employee {employee.FirstName} {employee.LastName} [{employee.Id}] has {dependents.Count} Dependents";

                logs.Add(new JobLoggerUtility(progressMessage, JobLoggerUtility.ProgressLogLevel.Information));

                string commonOffer = "";
                string commonZip = "";
                double commonCost = 0;
                string commonSafeHarbor = "";
                bool oneRecordAllMonths = false;
                // The all-12-months columns are used only when coverage code, cost and safe-harbor
                // code are each the same all year. If any one differs, oneRecordAllMonths ends
                // false and the monthly columns are filled instead.
                if (employee.SameCoverageAllYear)
                {
                    oneRecordAllMonths = true;
                    commonOffer = employee.Month1CoverageCode;
                    commonZip = employee.GetOfferZipCode(1);
                }

                if (oneRecordAllMonths && employee.SameCostAllYear)
                {
                    commonCost = employee.Month1Cost.ToDouble();
                }
                else
                {
                    oneRecordAllMonths = false;
                }

                if (oneRecordAllMonths && employee.SameSafeHarborCodeAllYear)
                {
                    commonSafeHarbor = employee.Month1SafeHarborCode;
                }
                else
                {
                    oneRecordAllMonths = false;
                }

                List<string> outputFiles = new List<string>();

                // An employee with no covered individuals, including no self row, gets no pages,
                // no merged file and no entry in the final merge.
                if (dependents.Count == 0)
                {
                    continue;
                }

                // Template index 0 is the main page, index 1 the dependent continuation page and
                // index 2 the third page. This mapping assumes EmployeeTaxForms is ordered that
                // way.
                for (int taxFormIndex = 0; taxFormIndex < EmployeeTaxForms.Count; taxFormIndex++)
                {
                    const int dependentPageIndex = 1;
                    const int thirdPageIndex = 2;
                    // Page 2 is skipped unless the blank-page setting is on. For 1095B it is
                    // skipped when there are fewer than 7 covered individuals or no complete
                    // coverage; for 1095C when no month is enrolled or there is no complete
                    // coverage. For example, a 1095B with 5 individuals skips it and one with 9
                    // prints it.
                    if (taxFormIndex == dependentPageIndex && ((EmployeeTaxForms[taxFormIndex].FormCode.Contains("1095B") && !printBlank2Page && (dependents.Count < 7 || !completeCoverage))  //Form 1095B
                                                               || EmployeeTaxForms[taxFormIndex].FormCode.Contains("1095C") && !printBlank2Page && (enrolledCoveredCount <= 0 || !completeCoverage))) //or 1095C
                    {
                        logs.Add(new JobLoggerUtility(
                            $"Skipping 2nd page because self-insured coverage does not exist for Employee {employee.FirstName} {employee.LastName}.", 
                            JobLoggerUtility.ProgressLogLevel.Information));
                        continue;
                    }

                    // Page 3 is printed only with 14 or more covered individuals, whatever the
                    // blank-page setting; e.g. 13 skips it and 14 prints it.
                    if (taxFormIndex == thirdPageIndex && dependents.Count < 14)
                    {
                        logs.Add(new JobLoggerUtility(
                            $"Skipping 3rd page because dependent count is {dependents.Count} for Employee {employee.FirstName} {employee.LastName}.",
                            JobLoggerUtility.ProgressLogLevel.Information));
                        continue;
                    }

                    STaxFormDef form = EmployeeTaxForms[taxFormIndex];

                    logs.Add(new JobLoggerUtility(
                        $"Processing Form {form.FormCode} for Employee {employee.FirstName} {employee.LastName}.",
                        JobLoggerUtility.ProgressLogLevel.Information));
                    List<STaxFormField> fieldMappings = form.GetFields();

                    string formName = form.FormName1;

                    // Pressure-sealed output uses a "_Legal" variant of the template; the replace
                    // matches ".PDF" in upper case only.
                    if (IsPressureSealed)
                    {
                        formName = formName.Replace(".PDF", "_Legal.PDF");
                    }

                    string path = $"{TaxFormDirectory.Path}{formName}";
                    // A copy in the application's own TaxForms folder takes precedence over the
                    // configured tax form directory.
                    string taxFormsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory.ToString(), "TaxForms\\", formName);

                    logs.Add(new JobLoggerUtility($"Checking for {taxFormsPath}",
                        JobLoggerUtility.ProgressLogLevel.Debug));
                    if (File.Exists(taxFormsPath))
                    {
                        logs.Add(new JobLoggerUtility($"Using local tax form file {taxFormsPath}.", JobLoggerUtility.ProgressLogLevel.Information));
                        path = taxFormsPath;
                    }
                    else if (!System.IO.File.Exists(path))
                    {
                        logs.Add(new JobLoggerUtility($"File {path}: Does not Exist.",
                            JobLoggerUtility.ProgressLogLevel.Error));
                        // A missing template stops the remaining pages for this employee, but any
                        // pages already written are still merged below.
                        break;
                    }

                    const string tempPdfFileFormatString = @"{0}\{1}.PDF";
                    string tempPath = Path.GetTempPath();
                    // The template is read through a GUID-named copy in the system temp folder,
                    // which is deleted right after its bytes are read.
                    string tempFilePath = string.Format(tempPdfFileFormatString, tempPath, Guid.NewGuid().ToString());

                    File.Copy(path, tempFilePath);
                    byte[] fileContents = null;

                    try
                    {
                        fileContents = System.IO.File.ReadAllBytes(tempFilePath);
                    }
                    catch (Exception ex)
                    {
                        fileContents = null;
                        throw ex;
                    }

                    System.IO.File.Delete(tempFilePath);

                    if (fileContents == null)
                    {
                        logs.Add(new JobLoggerUtility($"Failed to read form definition.", JobLoggerUtility.ProgressLogLevel.Error));
                        break;
                    }

                    PdfReader pdfReader = new PdfReader(fileContents);

                    MemoryStream msOutputFile = new MemoryStream(fileContents.Length);

                    const string singleEmployeeFormatString = "{0}Page{1}_{2}.PDF";
                    // Page files go to TempDirectory as Page{counter}_{guid}.PDF; e.g. the fourth
                    // page written in the run is "Page3_<guid>.PDF".
                    string outputFileName = string.Format(singleEmployeeFormatString,
                        TempDirectory.Path, employeeStartingPageNumber, Guid.NewGuid().ToString());

                    outputFiles.Add(outputFileName);

                    progressMessage = $"Creating Output for Page {employeeStartingPageNumber} : {outputFileName} .";

                    logs.Add(new JobLoggerUtility(progressMessage, JobLoggerUtility.ProgressLogLevel.Information));

                    FileStream writer = null;

                    try
                    {
                        // CreateNew refuses an existing file; the GUID in the name keeps this from
                        // clashing.
                        writer = new FileStream(outputFileName, FileMode.CreateNew, FileAccess.Write);
                    }
                    catch (Exception ex)
                    {
                        progressMessage = $"Failed to create Output File {outputFileName}.\nError Details:\n{ex.Message}";
                        logs.Add(new JobLoggerUtility(progressMessage, JobLoggerUtility.ProgressLogLevel.Error));
                        // Failing to create a page file ends the whole method, so no later
                        // employee is processed and no final merge or portal upload happens.
                        return logs;
                    }

                    var stamper = new PdfStamper(pdfReader, writer);
                    // Flattening turns the filled fields into plain page content when the stamper
                    // closes, so the output has no editable fields.
                    stamper.FormFlattening = true;

                    AcroFields fields = stamper.AcroFields;

                    if (fields != null)
                    {
                        progressMessage = $"Found {fields.Fields.Count} AcroFields.";
                        logs.Add(new JobLoggerUtility(progressMessage, JobLoggerUtility.ProgressLogLevel.Debug));
                    }
                    else
                    {
                        progressMessage = $"Failed to Read AcroFields.";
                        logs.Add(new JobLoggerUtility(progressMessage, JobLoggerUtility.ProgressLogLevel.Error));
                    }

                    // Each address part independently prefers the mailing value and falls back to
                    // the home value, so a record with only a mailing city gets the home street
                    // with the mailing city.
                    string employeeAddress1 = string.IsNullOrWhiteSpace(employee.Mailing_Address1) ? employee.Address1 : employee.Mailing_Address1;
                    string employeeAddress2 = string.IsNullOrWhiteSpace(employee.Mailing_Address2) ? employee.Address2 : employee.Mailing_Address2;
                    string employeeCity = string.IsNullOrWhiteSpace(employee.Mailing_City) ? employee.City : employee.Mailing_City;
                    string employeeState = string.IsNullOrWhiteSpace(employee.Mailing_State) ? employee.State : employee.Mailing_State;
                    string employeeZip = string.IsNullOrWhiteSpace(employee.Mailing_Zip) ? employee.Zip : employee.Mailing_Zip;


                    // When no street line is found, all five parts are replaced with the
                    // employee's foreign address, including any city or zip already chosen.
                    if (string.IsNullOrWhiteSpace(employeeAddress1))
                    {
                        EInfo info = EInfo.GetEmployee(employee.Co, employee.Id);
                        employeeAddress1 = info.ForeignAddress1;
                        employeeAddress2 = info.ForeignAddress2;
                        employeeCity = info.ForeignCity;
                        employeeState = info.ForeignProvince;
                        employeeZip = info.ForeignPostalCode;
                    }

                    foreach (STaxFormField field in fieldMappings)
                    {

                        // Mappings without a PDF field name or coded "blank" are never filled.
                        if (string.IsNullOrEmpty(field.FormFieldName) || field.FieldCode.EqualsIgnoreCase("blank"))
                            continue;

                        // item is a individual field - update it
                        AcroFields.Item item = fields.GetFieldItem(field.FormFieldName);

                        // Field codes not handled below leave this empty, so the field is skipped
                        // unless the covered-individual block sets it.
                        string fieldValue = "";
                        try
                        {
                            // Codes are matched in lower case, so the mapping's case does not
                            // matter.
                            switch (field.FieldCode.ToLower())
                            {
                                case "signaturedate":
                                    // Stamped with the date the job runs, in the server's short
                                    // date format.
                                    fieldValue = DateTime.Now.ToShortDateString();
                                    break;
                                case "employeefname":
                                    fieldValue = employee.FirstName;
                                    break;
                                case "employeemname":
                                    fieldValue = employee.MiddleName;
                                    break;
                                case "employeelname":
                                    fieldValue = employee.LastName;
                                    break;
                                case "employeestate":
                                    fieldValue = employeeState;
                                    break;
                                case "employerstate":
                                case "companystate":
                                    // Every employer field prefers the value on the filing form
                                    // record and falls back to the company record when it is
                                    // empty.
                                    fieldValue = !string.IsNullOrEmpty(this.Form.State) ? this.Form.State : this.Company.State;
                                    break;
                                case "employerphone":
                                case "companyphone":
                                    // Uses the first contact's work phone; if there are no
                                    // contacts or it is empty, the company phone is used.
                                    if (this.Contacts != null && this.Contacts.Count > 0)
                                        fieldValue = Contacts[0].WorkPhone;

                                    if (string.IsNullOrEmpty(fieldValue))
                                        fieldValue = this.Company.Phone;
                                    break;
                                case "providerstate":
                                    // Provider details are filled only for a self-covered plan
                                    // whose coverage option is A or B; otherwise they stay blank.
                                    if (selfCoveredPlan != null && selfCoveredPlan.SelfCovered.ToBool())
                                    {
                                        if (!string.IsNullOrEmpty(selfCoveredPlan.SelfCoverageOption) && (selfCoveredPlan.SelfCoverageOption.EqualsIgnoreCase("A") || selfCoveredPlan.SelfCoverageOption.EqualsIgnoreCase("B")))
                                        {
                                            fieldValue = selfCoveredPlan.AgentState;
                                        }
                                    }
                                    break;
                                case "providerphone":
                                    if (selfCoveredPlan != null && selfCoveredPlan.SelfCovered.ToBool())
                                    {
                                        if (!string.IsNullOrEmpty(selfCoveredPlan.SelfCoverageOption) && (selfCoveredPlan.SelfCoverageOption.EqualsIgnoreCase("A") || selfCoveredPlan.SelfCoverageOption.EqualsIgnoreCase("B")))
                                        {
                                            fieldValue = selfCoveredPlan.ContactPhone;
                                        }
                                    }
                                    break;
                                case "planstartmonth":
                                    fieldValue = CompanyACAUtility.GetPlanStartMonth(YearEnd.Year, selfCoveredPlan);
                                    break;
                                case "companyaddress":
                                case "employeraddress":
                                    fieldValue = !string.IsNullOrEmpty(this.Form.Address1) ? this.Form.Address1 : this.Company.Address1;
                                    if (!string.IsNullOrEmpty(this.Form.Address2))
                                        fieldValue += " " + this.Form.Address2;
                                    break;
                                case "companycity":
                                case "employercity":
                                    fieldValue = !string.IsNullOrEmpty(this.Form.City) ? this.Form.City : this.Company.City;
                                    break;
                                case "offercode_year":
                                    if (oneRecordAllMonths)
                                        fieldValue = commonOffer;
                                    break;
                                case "iscorrection":
                                    // Checked from the method's isCorrection argument, independent
                                    // of the employee's own IsCorrection flag used in the file
                                    // name.
                                    string blank = isCorrection ? "X" : "";
                                    fieldValue = blank;
                                    break;
                                case "policyorigin":
                                    // Prints the plan's coverage option letter whenever the plan
                                    // is self-covered, with no A/B restriction.
                                    if (selfCoveredPlan != null && selfCoveredPlan.SelfCovered.ToBool())
                                    {
                                        fieldValue = selfCoveredPlan.SelfCoverageOption;
                                    }
                                    break;
                                case "offercode_01":
                                case "offercode_02":
                                case "offercode_03":
                                case "offercode_04":
                                case "offercode_05":
                                case "offercode_06":
                                case "offercode_07":
                                case "offercode_08":
                                case "offercode_09":
                                case "offercode_10":
                                case "offercode_11":
                                case "offercode_12":
                                    if (!oneRecordAllMonths)
                                    {
                                        // Leading zeros are trimmed to match the property names;
                                        // e.g. "offercode_03" reads Month3CoverageCode and
                                        // "offercode_10" reads Month10CoverageCode.
                                        string monthNo = field.FieldCode.ToLower().Replace("offercode_", "").TrimStart('0');
                                        string thisCode = employee.GetProperty("Month" + monthNo + "CoverageCode");
                                        // A month with an empty coverage code is printed as 1H.
                                        if (thisCode == string.Empty)
                                            thisCode = "1H";
                                        fieldValue = thisCode;
                                    }
                                    break;
                                case "zipcode_01":
                                case "zipcode_02":
                                case "zipcode_03":
                                case "zipcode_04":
                                case "zipcode_05":
                                case "zipcode_06":
                                case "zipcode_07":
                                case "zipcode_08":
                                case "zipcode_09":
                                case "zipcode_10":
                                case "zipcode_11":
                                case "zipcode_12":
                                    if (!oneRecordAllMonths)
                                    {
                                        string monthNo = field.FieldCode.ToLower().Replace("zipcode_", "").TrimStart('0');
                                        // The two-digit suffix becomes the month number passed to
                                        // the offer zip lookup; e.g. "zipcode_07" asks for month
                                        // 7.
                                        fieldValue = employee.GetOfferZipCode(int.Parse(monthNo));
                                    }
                                    break;
                                case "zipcode_year":
                                    if (oneRecordAllMonths)
                                        fieldValue = commonZip;
                                    break;
                                case "employeeshare_01":
                                case "employeeshare_02":
                                case "employeeshare_03":
                                case "employeeshare_04":
                                case "employeeshare_05":
                                case "employeeshare_06":
                                case "employeeshare_07":
                                case "employeeshare_08":
                                case "employeeshare_09":
                                case "employeeshare_10":
                                case "employeeshare_11":
                                case "employeeshare_12":
                                    // The monthly share starts as that month's cost, or empty when
                                    // the all-year column is used, and is then adjusted by the
                                    // month's offer code.
                                    string monthNo2 = field.FieldCode.ToLower().Replace("employeeshare_", "").TrimStart('0');
                                    string offerCode = employee.GetProperty("Month" + monthNo2 + "CoverageCode");

                                    fieldValue = !oneRecordAllMonths ? employee.GetProperty("Month" + monthNo2 + "Cost") : "";
                                    // These offer codes never show an employee share, so the field
                                    // is cleared and left blank.
                                    if (offerCode == "1A" || offerCode == "1H" || offerCode == "1F" || offerCode == "1G" || offerCode == "1R" || offerCode == "1S")
                                    {
                                        fieldValue = "";
                                        break;
                                    }

                                    // For the listed codes the cost is kept as it is. An empty
                                    // code also matches here, because IndexOf of an empty string
                                    // returns 0, so it keeps the cost too.
                                    if ("1B,1C,1D,1E,1J,1K,1L,1M,1N,1O,1P,1Q,1T,1U".IndexOf(offerCode) != -1 || oneRecordAllMonths)
                                        break;

                                    // Any other code prints a zero share; e.g. a month coded 2A
                                    // shows "0.00" regardless of its cost.
                                    fieldValue = "0.00";

                                    break;
                                case "employeeshare_year":
                                    if (!oneRecordAllMonths)
                                        break;
                                    // Uses the same code rules as the monthly share applied to the
                                    // common offer. N2 gives two decimals with the current
                                    // culture's separators, e.g. 95.5 becomes "95.50".
                                    fieldValue = commonCost.ToString("N2");
                                    if (commonOffer == "1A" || commonOffer == "1H" || commonOffer == "1F" || commonOffer == "1G" || commonOffer == "1R" || commonOffer == "1S")
                                    {
                                        fieldValue = "";
                                        break;
                                    }
                                    if (commonOffer != "1B" && commonOffer != "1C" && commonOffer != "1D" && commonOffer != "1E" && commonOffer != "1J" && commonOffer != "1K" && commonOffer != "1L" && commonOffer != "1M" && commonOffer != "1N" && commonOffer != "1O" && commonOffer != "1P" && commonOffer != "1Q" && commonOffer != "1T" && commonOffer != "1U")
                                        fieldValue = "0.00";

                                    break;
                                case "safeharborcode_01":
                                case "safeharborcode_02":
                                case "safeharborcode_03":
                                case "safeharborcode_04":
                                case "safeharborcode_05":
                                case "safeharborcode_06":
                                case "safeharborcode_07":
                                case "safeharborcode_08":
                                case "safeharborcode_09":
                                case "safeharborcode_10":
                                case "safeharborcode_11":
                                case "safeharborcode_12":
                                    if (!oneRecordAllMonths)
                                    {
                                        string monthNo = field.FieldCode.ToLower().Replace("safeharborcode_", "").TrimStart('0');
                                        string safeHarborCode = employee.GetProperty("Month" + monthNo + "SafeHarborCode");
                                        fieldValue = safeHarborCode;
                                    }
                                    break;
                                case "safeharborcode_year":
                                    if (oneRecordAllMonths)
                                        fieldValue = commonSafeHarbor;
                                    break;
                                case "employer_selfinsured":
                                    // Marked only when the employee was offered coverage in at
                                    // least one month and has at least one enrolled self-insured
                                    // 2C month.
                                    if (securityCoverage)
                                        fieldValue = (enrolledCoveredCount > 0) ? "X" : "";
                                    break;
                                case "employername":
                                case "companyname":
                                    fieldValue = !string.IsNullOrEmpty(Form.Name) ? Form.Name : Company.Name;
                                    break;
                                case "employerein":
                                case "companyein":
                                    fieldValue = !string.IsNullOrEmpty(Form.Ein) ? Form.Ein : Company.Ein;
                                    break;
                                case "providerein":
                                    // Always left blank, so this field is never written.
                                    fieldValue = "";
                                    break;
                                case "providername":
                                    if (selfCoveredPlan != null && selfCoveredPlan.SelfCovered.ToBool() && (selfCoveredPlan.SelfCoverageOption.EqualsIgnoreCase("A") ||
                                        selfCoveredPlan.SelfCoverageOption.EqualsIgnoreCase("B")))
                                    {
                                        fieldValue = selfCoveredPlan.AgentName;
                                    }
                                    break;
                                case "providercity":
                                    if (selfCoveredPlan != null && selfCoveredPlan.SelfCovered.ToBool())
                                    {
                                        if (!string.IsNullOrEmpty(selfCoveredPlan.SelfCoverageOption) && (selfCoveredPlan.SelfCoverageOption.EqualsIgnoreCase("A") || selfCoveredPlan.SelfCoverageOption.EqualsIgnoreCase("B")))
                                        {
                                            fieldValue = selfCoveredPlan.AgentCity;
                                        }
                                    }
                                    break;
                                case "companyzip":
                                case "employerzip":
                                    fieldValue = !string.IsNullOrEmpty(Form.Zip) ? Form.Zip : Company.Zip;
                                    break;
                                case "providerzip":
                                    if (selfCoveredPlan != null && selfCoveredPlan.SelfCovered.ToBool() && !string.IsNullOrEmpty(selfCoveredPlan.SelfCoverageOption) && (selfCoveredPlan.SelfCoverageOption.EqualsIgnoreCase("A") || selfCoveredPlan.SelfCoverageOption.EqualsIgnoreCase("B")))
                                    {
                                        fieldValue = selfCoveredPlan.AgentZip;
                                    }
                                    break;
                                case "employeename":
                                    fieldValue = employee.FirstName + " " + employee.LastName;
                                    break;
                                case "employeessn":
                                    fieldValue = MaskedSsn(employee.SSN);
                                    break;
                                case "employeebirthdate":
                                    fieldValue = employee.BirthDate.ToShortDateString();
                                    break;
                                case "employeeaddress":
                                    fieldValue = employeeAddress1;

                                    if (!string.IsNullOrEmpty(employeeAddress2))
                                        fieldValue += " " + employeeAddress2;
                                    break;
                                case "provideraddress":
                                    if (selfCoveredPlan != null && selfCoveredPlan.SelfCovered.ToBool())
                                    {
                                        if (!string.IsNullOrEmpty(selfCoveredPlan.SelfCoverageOption) && (selfCoveredPlan.SelfCoverageOption.EqualsIgnoreCase("A") || selfCoveredPlan.SelfCoverageOption.EqualsIgnoreCase("B")))
                                        {
                                            fieldValue = selfCoveredPlan.AgentAddress1;
                                            if (!string.IsNullOrEmpty(selfCoveredPlan.AgentAddress2))
                                                fieldValue += " " + selfCoveredPlan.AgentAddress2;
                                        }
                                    }
                                    break;
                                case "employeecity":
                                    fieldValue = employeeCity;
                                    break;
                                case "employeezip":
                                    fieldValue = employeeZip;
                                    break;
                                case "employeeage":
                                    // Age is computed as of January 1 of the YearEnd year and only
                                    // for employees whose record says it should be shown.
                                    if (employee.ShouldPopulateAge())
                                        fieldValue = EInfo.GetByPrimaryKey(employee.Co, employee.Id).GetAge(new DateTime(YearEnd.Year, 1, 1)).ToString();
                                    break;
                            }

                            // Covered-individual fields are filled for every B form. For C forms
                            // they are filled only with an offer in at least one month and at
                            // least one enrolled month; otherwise they stay blank.
                            if (Form.FormCode.EndsWith("C") && securityCoverage && enrolledCoveredCount > 0 || Form.FormCode.EndsWith("B"))
                            {
                                string coveredCode = field.FieldCode.ToLower();
                                if (coveredCode.StartsWith("covered"))
                                {
                                    string[] coveredSuffixes =
                                    {
                                        "_name", "_fname", "_lname", "_all12", "_ssn", "_birthdate",
                                        "_01", "_02", "_03", "_04", "_05", "_06", "_07", "_08", "_09", "_10", "_11", "_12"
                                    };

                                    foreach (string suffix in coveredSuffixes)
                                    {
                                        if (!coveredCode.EndsWith(suffix))
                                            continue;

                                        int coveredIndex = 0;
                                        // The index is what remains after removing "covered" and
                                        // the suffix; e.g. "covered3_ssn" gives 3, meaning
                                        // dependents[2]. A code that does not parse becomes 0, and
                                        // so -1, and is skipped.
                                        int.TryParse(coveredCode.Replace("covered", "").Replace(suffix, ""), out coveredIndex);
                                        coveredIndex--;

                                        // Slots beyond the number of covered individuals are left
                                        // blank, so a template with more rows than people prints
                                        // empty rows.
                                        if (coveredIndex < 0 || dependents.Count <= coveredIndex)
                                            continue;

                                        EmployeeACACoverageDependents covered = dependents[coveredIndex];

                                        switch (suffix)
                                        {
                                            case "_name":
                                                // Names, SSN and birth date of covered individuals
                                                // are printed only when at least one month is
                                                // enrolled.
                                                if (enrolledCoveredCount > 0)
                                                    fieldValue = covered.FirstName + " " + covered.LastName;
                                                break;
                                            case "_fname":
                                                if (enrolledCoveredCount > 0)
                                                    fieldValue = covered.FirstName;
                                                break;
                                            case "_lname":
                                                if (enrolledCoveredCount > 0)
                                                    fieldValue = covered.LastName;
                                                break;
                                            case "_all12":
                                                // The all-12 box is checked only when the individual
                                                // is flagged for all months and every month is
                                                // enrolled.
                                                if (covered.CoveredAll12Months && enrolledCoveredCount == 12)
                                                    fieldValue = "X";
                                                break;
                                            case "_ssn":
                                                if (enrolledCoveredCount > 0)
                                                    fieldValue = covered.Ssn;
                                                break;
                                            case "_birthdate":
                                                if (enrolledCoveredCount > 0)
                                                    fieldValue = covered.BirthDate.ToShortDateString();
                                                break;
                                            default:
                                                string coveredMonth = suffix.Substring(1);
                                                // A month box is checked when the individual is not
                                                // covered all year or the enrolled months are
                                                // partial, and the month is enrolled and the
                                                // individual's own flag for it is set. For example,
                                                // enrolled "01"–"06" with Month1–Month6 set checks
                                                // those six boxes.
                                                if ((!covered.CoveredAll12Months || hasPartialEnrolldOffers) && enrolledCovered.Contains(coveredMonth) && covered.GetProperty("Month" + coveredMonth.TrimStart('0')).ToBool())
                                                    fieldValue = "X";
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure on one field is logged and the loop moves on, so the page
                            // is still written with the other fields.
                            logs.Add(new JobLoggerUtility("Failed to process " + field.FieldCode, JobLoggerUtility.ProgressLogLevel.Error));
                            logs.Add(new JobLoggerUtility(ex.Message, JobLoggerUtility.ProgressLogLevel.Error));
                        }

                        // Signature fields are filled with the preparer's signature image when
                        // that file exists. The text value is never written, so an absent file
                        // leaves the field empty.
                        if (field.FieldCode.EqualsIgnoreCase("signature") || field.FieldCode.EqualsIgnoreCase("transmittersignature"))
                        {
                            fieldValue = this.Preparer.PreparerSigFile;
                            if (!string.IsNullOrEmpty(fieldValue))
                            {
                                if (System.IO.File.Exists(fieldValue))
                                {
                                    Image img = Image.GetInstance(fieldValue);
                                    if (img != null)
                                    {
                                        logs.Add(new JobLoggerUtility(
                                            "Processing Image Field.",
                                            JobLoggerUtility.ProgressLogLevel.Debug));

                                        PopulateImageField(item, stamper, form, field, field.FormFieldName, img);
                                    }
                                }
                            }

                            continue;
                        }

                        // Empty values are not written, which leaves whatever the template shows
                        // by default.
                        if (string.IsNullOrEmpty(fieldValue))
                            continue;

                        progressMessage = $"FormField {field.FormFieldName} Field Code {field.FieldCode} Field Value {fieldValue}";
                        logs.Add(new JobLoggerUtility(progressMessage, JobLoggerUtility.ProgressLogLevel.Debug));
                        logs.Add(new JobLoggerUtility("Format Mask " + field.FormatMask, JobLoggerUtility.ProgressLogLevel.Debug));
                        bool readOnly = false;

                        // A "(ocr)" marker in the format mask makes the stamped field read-only.
                        if (field.FormatMask.Contains("(ocr)"))
                            readOnly = true;

                        // The mapping's mask formats the value. An empty result leaves the field
                        // unwritten and only logs the raw value at debug level.
                        string formattedValue = field.FormatFieldValue(fieldValue);
                        if (!string.IsNullOrEmpty(formattedValue))
                        {
                            logs.Add(new JobLoggerUtility(string.Format("{0} {1} : {2}", field.FieldCode, field.FormFieldName, formattedValue), JobLoggerUtility.ProgressLogLevel.Information));
                            PopulatePdfField(item, stamper, field, formattedValue, readOnly);
                        }
                        else if (!string.IsNullOrEmpty(fieldValue))
                        {
                            logs.Add(new JobLoggerUtility("FORMATTING ISSUE: " + fieldValue, JobLoggerUtility.ProgressLogLevel.Debug));
                        }
                    }

                    // Pressure-sealed pages get a return address block and a recipient block for
                    // the mailer window. The return address comes from the filing form unless a
                    // stored mailing address is configured, which replaces every part.
                    if (IsPressureSealed)
                    {
                        CAddress addressInfo = new CAddress();
                        addressInfo.Name = this.Form.Name;
                        addressInfo.Address1 = this.Form.Address1;
                        addressInfo.Address2 = this.Form.Address2;
                        addressInfo.City = this.Form.City;
                        addressInfo.State = this.Form.State;
                        addressInfo.Zip = this.Form.Zip;

                        if (!string.IsNullOrEmpty(this.CompanySettings.MailingAddressGuid))
                        {
                            logs.Add(new JobLoggerUtility($"ConvertToLegalAndAddEmployeeAddress: Getting Address From DB", JobLoggerUtility.ProgressLogLevel.Information));
                            addressInfo = CAddress.GetByIdentityField(this.CompanySettings.MailingAddressGuid);
                        }
                        this.PopulatePdfField("PsCompanyName", stamper, addressInfo.Name, false);
                        this.PopulatePdfField("PsCompanyAddress1", stamper, addressInfo.Address1, false);
                        this.PopulatePdfField("PsCompanyAddress2", stamper, addressInfo.Address2, false);
                        this.PopulatePdfField("PsCompanyCityStateZip", stamper, string.Format("{0}, {1} {2}", addressInfo.City, addressInfo.State, addressInfo.Zip), false);

                        // The code line shows the form code with 1094 turned into 1095, followed
                        // by the company code and the employee's five sort fields, separated by
                        // spaces.
                        this.PopulatePdfField("PsFormCode", stamper, string.Format("{0} {1} {2} {3} {4} {5} {6}", this.Form.FormCode.Replace("1094", "1095"), employee.Co, employee.SortField1, employee.SortField2, employee.SortField3, employee.SortField4, employee.SortField5), false);
                        this.PopulatePdfField("PsEmployeeName", stamper, employee.FirstName + " " + employee.LastName, false);
                        // The envelope window uses the mailing, home or foreign address chosen
                        // above.
                        this.PopulatePdfField("PsEmployeeAddress1", stamper, employeeAddress1, false);
                        this.PopulatePdfField("PsEmployeeAddress2", stamper, employeeAddress2, false);
                        this.PopulatePdfField("PsEmployeeCityStateZip", stamper, string.Format("{0}, {1} {2}", employeeCity, employeeState, employeeZip), false);
                    }

                    // Closing the stamper writes the flattened page to the output file before the
                    // stream itself is closed.
                    pdfReader.Close();
                    stamper.Close();
                    writer.Close();

                    // Advanced only for pages that were written, so skipped pages do not leave
                    // gaps in the page numbering.
                    employeeStartingPageNumber++;
                }

                //Combine all the Forms for this Employee into new Master Forms PDF
                string employeeOutputFileName = $"{string.Format("{0}_{1}_{2}_{3}_{4}", employee.Year, this.Form.FormCode.Replace("1094", "1095"), employee.Co, employee.Id.Replace(" ", "_"), employee.IsCorrection.ToBool() ? "Cor" : "Original")}.PDF";
                // The per-employee name is year, 1095 form code, company, employee Id with spaces
                // turned into underscores, then "Cor" or "Original" from the employee's correction
                // flag. For example, Id "A 12" becomes "…_A_12_Original.PDF".
                string outputFile = Path.Combine(this.TempDirectory.Path, employeeOutputFileName);

                if (outputFiles.Count > 0)
                {
                    // A leftover file with the same name is removed so the merge writes a fresh
                    // file.
                    if (System.IO.File.Exists(outputFile))
                    {
                        System.IO.File.Delete(outputFile);
                    }
                    try
                    {
                        // The single page files are merged into the employee's file; a failure is
                        // logged and processing goes on with the next employee.
                        List<JobLoggerUtility> results = this.CombineMultiplePDFs(outputFiles, outputFile, true);
                        foreach (JobLoggerUtility log in results)
                        {
                            logs.Add(log);
                        }
                    }
                    catch (Exception ex)
                    {
                        logs.Add(new JobLoggerUtility("Failed to Combine Employee PDFs", JobLoggerUtility.ProgressLogLevel.Error));
                        logs.Add(new JobLoggerUtility(ex.Message, JobLoggerUtility.ProgressLogLevel.Error));
                    }
                }

                if (IsPressureSealed)
                {
                    // For pressure-sealed output, the merged employee file is passed on for
                    // legal-size conversion with the employee's address.
                    List<JobLoggerUtility> results = this.ConvertToLegalAndAddEmployeeAddress(employee, outputFile);
                    foreach (JobLoggerUtility log in results)
                    {
                        logs.Add(log);
                    }
                }

                if (this.EmployeeDocumentsPortal)
                {
                    // When the employee portal is on, the merged employee file is posted under the
                    // employee with the 1095 form code.
                    this.AddEmployeeDocumentToPortal(employee, this.Form.FormCode.Replace("1094", "1095"), outputFile, employeeOutputFileName);
                }

                employeeOutputFiles.Add(outputFile);
            }

            //Combine all the Employee Specific PDFs into one PDF
            List<JobLoggerUtility> combineFormResults = this.CombineMultiplePDFs(employeeOutputFiles, finalOutputName, true);
            // All employee files are merged, in employee order, into finalOutputName, and their
            // log entries are appended.
            foreach (JobLoggerUtility log in combineFormResults)
            {
                logs.Add(log);
            }

            // Either portal setting sends the combined document to the company documents portal.
            if (this.DocumentsPortal || this.EmployeeDocumentsPortal)
            {
                logs.Add(new JobLoggerUtility("Sending Employee Forms to Company Documents Portal", JobLoggerUtility.ProgressLogLevel.Information));
                // This name uses the filing form code unchanged, unlike the per-employee names,
                // which swap 1094 for 1095.
                string FileName = $"{this.Form.Co}_{this.Form.FormCode}_EmployeeForms.PDF";
                string FileNameWithPath = Path.Combine(this.DocumentsPortalDirectory.Path, FileName);
                logs.Add(new JobLoggerUtility($"Employee Doc Portal FileName: {FileNameWithPath}", JobLoggerUtility.ProgressLogLevel.Information));
                this.AddCompanyDocumentToPortal(finalOutputName, FileName, true, FileNameWithPath);
            }
            return logs;
        }

        /// <summary>
        /// With MaskSSN on, the SSN as XXX-XX- and its last four characters; a shorter SSN is left
        /// as it is.
        /// </summary>
        private string MaskedSsn(string ssn)
        {
            // For example, "123-45-6789" becomes "XXX-XX-6789" and "12" stays "12"; with MaskSSN
            // off, the value is returned unchanged.
            return MaskSSN && ssn != null && ssn.Length >= 4 ? $"XXX-XX-{ssn.Substring(ssn.Length - 4)}" : ssn;
        }
    }
}
