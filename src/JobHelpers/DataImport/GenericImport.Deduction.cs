/*
 * Saves accruals and turns imported deduction rows into EDed entities, writing each outcome to the
 * import log. EDedDataRowIsEmpty reports whether a row has values beyond its key and date columns.
 * EDedValidateDataRow checks one row's cells against company lookups through m_Validator, then
 * either fills per-deduction entities for pivot columns or builds one EDed for the row, collecting
 * them in DeductionsToImport. EDedPreprocess reads that list and end-dates matching deductions of
 * every company employee absent from it. Cells are paired with FileImportSched.Columns by
 * position, and column mappings decide which cells are skipped or pivoted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using SelleNex.KYSSEntities;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.JobProcessors.JobHelpers.DataImport
{
    public partial class GenericImport
    {
        #region Private Methods

        /// <summary>
        /// Save accrual.
        /// </summary>
        /// <param name="newEntity">Entity - accrual</param>
        /// <returns>False if there are errors.</returns>
        private bool EAccrAddNew( EAccr newEntity)
        {
            // result starts true and only the failed-save branch clears it, so a successful save
            // returns true.
            bool result = true;
            // Save both persists and reports success; on failure the entity's Errors carry the
            // reasons that the else branch passes to the log.
            if (newEntity.Save())
            {
                // The info entry records the accrual's Bcode with its AvailableHours value and
                // start date, keyed by company and employee Id.
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Add,
                            newEntity.Co,
                            newEntity.Id,
                            FileImportSched.LoggingDescription,
                            newEntity.Bcode,
                            "AvailableHours",
                            newEntity.AvailableHours,
                            newEntity.StartDate.ToShortDateString()
                ));
            }
            else
            {
                // AddError takes Id before Co here, the reverse of the info entry above, so keep
                // this argument order when editing.
                AddError(SFileImportLogItem.ItemAction.Add,
                    newEntity.Id,
                    newEntity.Co,
                    newEntity.Bcode,
                    newEntity.Errors
                    );
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Closes out existing deductions for employees who are absent from the import. Every Id
        /// and Dcode in DeductionsToImport is gathered first. Then, for each company employee whose
        /// Id was not gathered, each deduction with a gathered code that ends after
        /// m_PreprocessEndDate gets its end date moved back to m_PreprocessEndDate and is saved.
        /// Returns false if any save fails, but still works through the rest.
        /// </summary>
        private bool EDedPreprocess()
        {
            bool result = true;
            // The Contains checks keep both lists free of repeats; this method only adds to them,
            // so Ids and codes already present from before stay in them.
            foreach (EDed eEDed in DeductionsToImport)
            {
                if (!m_IDsForImport.Contains(eEDed.Id))
                {
                    m_IDsForImport.Add(eEDed.Id);
                }

                if (!m_ItemCodesForImport.Contains(eEDed.Dcode))
                {
                    m_ItemCodesForImport.Add(eEDed.Dcode);
                }
            }

            // Employees come from this.Company.Co only, so deductions in any other company are not
            // touched here.
            List<EInfo> employees = EInfo.GetEmployees(this.Company.Co);
            foreach (EInfo employee in employees)
            {
                // Employees that do appear in the import keep their deductions as they are in this
                // method.
                if (!m_IDsForImport.Contains(employee.Id))
                {
                    // With DeductionsToImport empty and no codes gathered earlier, this loop does
                    // nothing and no employee is changed.
                    foreach (string itemCode in m_ItemCodesForImport.Distinct())
                    {
                        // The code match ignores case, and the end-date test is strict. With
                        // m_PreprocessEndDate 03/31, a deduction ending 12/31 is picked up, while
                        // one ending exactly 03/31 or earlier is left as it is. The employee's
                        // list is fetched again for each code.
                        List<EDed> employeeDeductions = EDed.GetList(employee.Co, employee.Id).Where(t => t.Dcode.EqualsIgnoreCase(itemCode) && t.EndDate.ToDate() > m_PreprocessEndDate.ToDate()).ToList();
                        foreach (EDed eEDed in employeeDeductions)
                        {
                            // Example: a deduction running 04/15 to 12/31 with a preprocess end
                            // date of 03/31 gets end 03/31, which is before its start. The next
                            // step therefore also moves its start to 03/31, leaving a one-day
                            // range instead of an inverted one.
                            eEDed.EndDate = m_PreprocessEndDate;

                            if (eEDed.EndDate.ToDate() < eEDed.StartDate.ToDate())
                            {
                                eEDed.StartDate = eEDed.EndDate;
                            }

                            // A failed save is logged with the entity's Errors and flips the
                            // result, but the loop goes on with the other deductions.
                            if (eEDed.Save())
                            {
                                // The update entry logs the deduction's current Rate under
                                // "Rate/Amount" together with the new end date.
                                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Update,
                                        employee.Co,
                                        employee.Id,
                                        FileImportSched.LoggingDescription,
                                        eEDed.Dcode,
                                        "Rate/Amount", eEDed.Rate,
                                        m_PreprocessEndDate
                                    ));
                            }
                            else
                            {
                                AddError(SFileImportLogItem.ItemAction.Update,
                                    employee.Id,
                                    employee.Co,
                                    eEDed.Dcode,
                                    eEDed.Errors
                                    );
                                result = false;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Validate row.
        /// </summary>
        /// <param name="RowData">Row from file for import.</param>
        /// <returns>False if there are errors.</returns>
        private bool EDedValidateDataRow(List<string> RowData, ref string passIDs )
        {
            // result collects failures from the checks so that several cell errors in one row can
            // be reported. A few checks instead return at once.
            bool result = true;

            // These locals carry what the column loop finds, so the checks after the loop and the
            // rate-amount versus rate-percent choice can see values from any column.
            string code = string.Empty;
            string secondCode = string.Empty;
            // Set only when the row's dcode names an existing company deduction of type "401k
            // Loan". It enables the loan-number check after the loop.
            bool codeIs401KLoan = false;
            string startDate = string.Empty;
            string endDate = string.Empty;
            bool amountUsed = false;
            // Set once any pivot column is met. It ends the method before the per-row entity is
            // built, because pivot columns produce their entities inside the loop.
            bool deductionProcessed = false;
            bool percentUsed = false;
            string rateAmount = string.Empty;
            string ratePercent = string.Empty;

            EInfo employee = null;

            // This mapping check depends only on the schedule, not on the row. A schedule that
            // maps "rate amount" or "rate percent" together with "calccode" therefore fails every
            // row with the same error.
            if ((FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase("rate amount")).FirstOrDefault() != null)
                || (FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase("rate percent")).FirstOrDefault() != null))
            {
                if (FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase("calccode")).FirstOrDefault() != null)
                {
                    AddError("Error: cannot have \"Rate Amount\" or \"Rate Percent\" mapped at the same time as \"calcCode\".");
                    return false;
                }
            }

            // When the lookups fail, result goes false and the row falls through to the final
            // checks with no employee, so passIDs is left unchanged.
            if (RowDataLookupsAreGood(RowData))
            {
                CInfo cInfo = GetCompany(RowData);
                if (cInfo == null)
                {
                    // This error goes to FileImportSched rather than through AddError, and the
                    // early return leaves passIDs unchanged.
                    this.FileImportSched.AddError("Company not found in Row.");
                    return false;
                }

                // The row's company is stored on the schedule before the employee lookup, and
                // copied to m_Validator before any cell is validated.
                FileImportSched.currentCompany = cInfo.Co;
                employee = GetEmployee(RowData, false);
                if (employee == null)
                {
                    // Returns false without adding an error or setting passIDs here.
                    return false;
                }

                m_Validator.currentCompany = FileImportSched.currentCompany;

                // colIndex pairs each cell with FileImportSched.Columns by position, so RowData
                // must follow the order of Columns. The index advances before the skip test, so
                // skipped cells keep the pairing intact.
                int colIndex = 0;

                foreach (string cellData in RowData)
                {
                    string colName = FileImportSched.Columns[colIndex];

                    var map = FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();
                    bool doNotImport = false;
                    // A column is ignored when its mapping exists and its column type is flagged
                    // DoNotImport, or when its name is "*SKIP*".
                    if (map != null
                        && map.IsExistingEntity
                        && map.ColumnType.DoNotImport.ToBool())
                    {
                        doNotImport = true;
                    }

                    colIndex += 1;

                    if (colName.EqualsIgnoreCase("*SKIP*")
                        || doNotImport)
                    {
                        // skip column
                    }
                    else
                    {
                        // This first switch validates by the file's own column name, lowercased,
                        // so "DCode" and "dcode" reach the same case.
                        switch (colName.ToLower())
                        {
                            case "dcode":
                                if (!m_Validator.Deduction(cellData, this.CompanyDeductions))
                                {
                                    result = false;
                                }
                                code = cellData;
                                // The 401k match compares Dcode and DedType with ==, so it is
                                // case-sensitive, unlike the column-name matching.
                                var deduction = CompanyDeductions.Where(d => d.Dcode == code && d.DedType == "401k Loan").FirstOrDefault();

                                if (deduction != null && deduction.IsExistingEntity)
                                {
                                    codeIs401KLoan = true;
                                }
                                break;

                            // A blank misc info cell leaves secondCode empty, which turns off the
                            // 401k loan check after the loop.
                            case "miscinfo":
                                if (string.IsNullOrWhiteSpace(cellData))
                                {
                                    break;
                                }
                                secondCode = cellData;
                                break;

                            // A calccode cell is only validated here; the per-row pass below skips
                            // columns named calcCode.
                            case "calccode":
                                if (!m_Validator.CalcCode(cellData, this.CompanyCalcCodes))
                                {
                                    result = false;
                                }
                                break;

                            case "agency":
                                if (!m_Validator.Agency(cellData, this.CompanyAgencies))
                                {
                                    result = false;
                                }
                                break;

                            case "frequency":
                                if (!m_Validator.Frequency(cellData, this.CompanyFrequencies))
                                {
                                    result = false;
                                }
                                break;

                            // Only a date that passes validation is kept, so an invalid start or
                            // end date takes no part in the start/end comparison.
                            case "startdate":
                                if (!m_Validator.IsValidDate(colName, cellData))
                                {
                                    result = false;
                                }
                                else
                                {
                                    startDate = cellData;
                                }
                                break;

                            case "enddate":
                                if (!m_Validator.IsValidDate(colName, cellData))
                                {
                                    result = false;
                                }
                                else
                                {
                                    endDate = cellData;
                                }
                                break;

                            // lastdate is validated but not kept.
                            case "lastdate":
                                if (!m_Validator.IsValidDate(colName, cellData))
                                {
                                    result = false;
                                }
                                break;

                            case "units":
                            case "arrear":
                            case "amount":
                            case "minimum":
                            case "maximum":
                            case "rate":
                            case "goal":
                            case "paidtowardsgoal":
                            case "annualmaximum":
                                if (!m_Validator.IsNumber(colName, cellData))
                                {
                                    result = false;
                                }
                                break;

                            // A rate amount counts as used only when it is a valid number and not
                            // blank. "0" still counts as used, but the checks that follow treat
                            // "0" like blank.
                            case "rate amount":
                                if (!m_Validator.IsNumber(colName, cellData))
                                {
                                    result = false;
                                }
                                else if (!string.IsNullOrWhiteSpace(cellData))
                                {
                                    amountUsed = true;
                                    rateAmount = cellData;
                                }
                                break;

                            case "rate percent":
                                if (!m_Validator.IsNumber(colName, cellData))
                                {
                                    result = false;
                                }
                                else if (!string.IsNullOrWhiteSpace(cellData))
                                {
                                    percentUsed = true;
                                    ratePercent = cellData;
                                }
                                break;

                            default:
                                break;
                        }

                        // This runs after every cell once both dates are known, so it catches the
                        // pair whichever column comes first. For example, start 05/01 with end
                        // 04/30 fails.
                        if ( !string.IsNullOrEmpty(startDate) && !string.IsNullOrEmpty(endDate))
                        {
                            if( endDate.ToDate() < startDate.ToDate())
                            {
                                AddError(string.Join(";\n", new string[] { "End Date cannot be before Start Date"} ));
                                result = false;
                            }
                        } 

                        // A pivot column has a mapping flagged IsPivot that names a deduction in
                        // EntityCode. Its cell feeds the field named by EntityField on that
                        // deduction, so one row can fill several deductions.
                        if (map != null
                            && map.IsExistingEntity
                            && map.ColumnType.IsPivot.ToBool()
                            && !string.IsNullOrEmpty(map.EntityCode))
                        {
                            deductionProcessed = true;
                            // The second switch validates by the mapped EntityField rather than
                            // the column name, but still passes colName to the validator.
                            switch (map.EntityField.ToLower())
                            {
                                case "dcode":
                                    if (!m_Validator.Deduction(cellData, this.CompanyDeductions))
                                    {
                                        result = false;
                                    }
                                    code = cellData;
                                    var deduction = CompanyDeductions.Where(d => d.Dcode == code && d.DedType == "401k Loan").FirstOrDefault();

                                    if (deduction != null && deduction.IsExistingEntity)
                                    {
                                        codeIs401KLoan = true;
                                    }
                                    break;

                                case "miscinfo":
                                    if (string.IsNullOrWhiteSpace(cellData))
                                    {
                                        break;
                                    }
                                    secondCode = cellData;
                                    break;

                                case "calccode":
                                    if (!m_Validator.CalcCode(cellData, this.CompanyCalcCodes))
                                    {
                                        result = false;
                                    }
                                    break;

                                case "agency":
                                    if (!m_Validator.Agency(cellData, this.CompanyAgencies))
                                    {
                                        result = false;
                                    }
                                    break;

                                case "frequency":
                                    if (!m_Validator.Frequency(cellData, this.CompanyFrequencies))
                                    {
                                        result = false;
                                    }
                                    break;

                                case "startdate":
                                    if (!m_Validator.IsValidDate(colName, cellData))
                                    {
                                        result = false;
                                    }
                                    else
                                    {
                                        startDate = cellData;
                                    }
                                    break;

                                case "enddate":
                                    if (!m_Validator.IsValidDate(colName, cellData))
                                    {
                                        result = false;
                                    }
                                    else
                                    {
                                        endDate = cellData;
                                    }
                                    break;

                                case "lastdate":
                                    if (!m_Validator.IsValidDate(colName, cellData))
                                    {
                                        result = false;
                                    }
                                    break;

                                case "units":
                                case "arrear":
                                case "amount":
                                case "minimum":
                                case "maximum":
                                case "rate":
                                case "goal":
                                case "paidtowardsgoal":
                                case "annualmaximum":
                                    if (!m_Validator.IsNumber(colName, cellData))
                                    {
                                        result = false;
                                    }
                                    break;

                                case "rate amount":
                                    if (!m_Validator.IsNumber(colName, cellData))
                                    {
                                        result = false;
                                    }
                                    else if (!string.IsNullOrWhiteSpace(cellData))
                                    {
                                        amountUsed = true;
                                        rateAmount = cellData;
                                    }
                                    break;

                                case "rate percent":
                                    if (!m_Validator.IsNumber(colName, cellData))
                                    {
                                        result = false;
                                    }
                                    else if (!string.IsNullOrWhiteSpace(cellData))
                                    {
                                        percentUsed = true;
                                        ratePercent = cellData;
                                    }
                                    break;

                                // Id and ssn pivot fields are accepted without a check.
                                case "id":  //some customers import IDs instead of the companies using the Audit tag, so we need to just allow them to be here
                                case "ssn": //Some customers import IDs instead of the companies using the Audit tag, so we need to just allow them to be here
                                    break;

                                default:
                                    break;
                            }
                            // Unlike the first switch, a failure here returns at once, leaving
                            // passIDs unset and later columns unchecked.
                            if (!result)
                            {
                                //if there are row issues, we need to stop processing and get out of here
                                return result;
                            }

                            string colCode = map.EntityCode;

                            // An EntityCode that is not a valid company deduction stops the row at
                            // once.
                            if (!m_Validator.Deduction(colCode, this.CompanyDeductions))
                            {
                                //cant create it, so return earlier
                                return false;
                            }

                            // Looks for an entity already built for this employee and deduction
                            // code, ignoring case. Several pivot columns naming the same code
                            // therefore fill one entity instead of creating duplicates.
                            EDed importEntity = DeductionsToImport.Where(t => t.Co.EqualsIgnoreCase(employee.Co) && t.Id.EqualsIgnoreCase(employee.Id) && t.Dcode.EqualsIgnoreCase(colCode)).FirstOrDefault();
                            if (importEntity == null)
                            {
                                // A new entity starts from the company's defaults for that code.
                                // Take(1) keeps SingleOrDefault from throwing when codes repeat,
                                // and it yields null when none match.
                                importEntity = EDed.CreateEntity(true);
                                importEntity.Co = employee.Co;
                                importEntity.Id = employee.Id;
                                importEntity.Dcode = colCode;

                                CDed companyDefault = this.CompanyDeductions.Where(d => d.Dcode == importEntity.Dcode)
                                                        .Take(1).SingleOrDefault();

                                importEntity.ApplyCompanyLevelSettings(companyDefault);

                                DeductionsToImport.Add(importEntity);
                            }

                            // In this pass, ratePercent and rateAmount hold only columns read so
                            // far. Example: "rate amount" 50 read before "rate percent" 5 sets
                            // rate to 50 and clears calcCode. The percent column then sees
                            // rateAmount "50" and sets nothing, and the check after the loop
                            // reports both values as an error.
                            if (map.EntityField.EqualsIgnoreCase("rate amount"))
                            {
                                if ((string.IsNullOrWhiteSpace(ratePercent) || ratePercent == "0")
                                    && !string.IsNullOrWhiteSpace(cellData))
                                {
                                    importEntity.SetProperty("rate", cellData);
                                    importEntity.SetProperty("calcCode", null);
                                }
                            }
                            else if (map.EntityField.EqualsIgnoreCase("rate percent"))
                            {
                                if ((string.IsNullOrWhiteSpace(rateAmount) || rateAmount == "0")
                                    && !string.IsNullOrWhiteSpace(cellData))
                                {
                                    importEntity.SetProperty("rate", cellData);
                                    // A percent rate is paired with calcCode "S_Elig", while an
                                    // amount rate clears calcCode.
                                    importEntity.SetProperty("calcCode", "S_Elig");
                                }                               
                            }
                            else if (map.EntityField.EqualsIgnoreCase("amount"))
                            {
                                // Plain "amount" also writes to rate, so when both "amount" and
                                // "rate" are mapped, the later column's value is the one kept.
                                importEntity.SetProperty("rate", cellData);
                            }
                            else
                            {
                                // Any other field name is passed to SetProperty as is; an
                                // exception from SetProperty is not caught in this method.
                                importEntity.SetProperty(map.EntityField, cellData);
                            }
                        }
                    }
                }
                // The loan check needs a loan number in misc info; without one, it is skipped.
                if (codeIs401KLoan
                    && !string.IsNullOrWhiteSpace(secondCode)
                    )
                {
                    // A missing start date, or one on or before 1900-01-01, falls back to today,
                    // so the lookup below has a date to use.
                    if (string.IsNullOrEmpty(startDate) || startDate.ToDate() <= new DateTime(1900, 1, 1))
                    {
                        startDate = DateTime.Now.ToShortDateString();
                    }
                    if (string.IsNullOrEmpty(endDate))
                    {
                        endDate = new DateTime(2100, 12, 31).ToShortDateString();
                    }

                    // Finds the employee's deduction with this code and start date whose misc info
                    // equals the loan number. Finding one skips the check below.
                    EDed existing = EDed.GetList(employee.Co, employee.Id, code, startDate.ToShortDate()).Where(e => e.MiscInfo == secondCode).FirstOrDefault();//code is 401K loan, so the code is used in deductions grid
                    if (existing == null)
                    {
                        //maybe this is a new 401K Loan, so lets see if there are any already existing 401K loans for this employee
                        EDed eeAny401KLoan = EDed.GetList(employee.Co, employee.Id, code, startDate.ToShortDate()).Where(e => e.MiscInfo != secondCode).FirstOrDefault();//code is 401K loan, so the code is used in deductions grid

                        // With no loan matching this number, any deduction of the same 401k code
                        // under another loan number fails the row. The message asks for the new
                        // loan to be entered by hand and the import reprocessed.
                        if (eeAny401KLoan != null && eeAny401KLoan.IsExistingEntity)
                        {
                            CDed CedCodedefaults = CompanyDeductions.Where(c => c.Dcode == eeAny401KLoan.Dcode && c.DedType == "401k Loan").FirstOrDefault();
                            if (CedCodedefaults != null && CedCodedefaults.IsExistingEntity)
                            {
                                //we can stop and display a message now
                                AddError(string.Format("Error: the import cannot create this new 401k Loan Deduction because employee {0} in company {1} already has an active 401K Loan with Deduction Code of {2} loan number {3}. Please manually create this new 401K Loan deduction on the employee; enter the Loan # in the Misc Info field, and reprocess the import.", employee.Id, employee.Co, code, secondCode));
                                result = false;
                            }
                        }
                    }
                }
            }

            else
            {
                result = false;
            }

            // Amount and percent may not both be non-zero. Example: amount "0" with percent "5"
            // passes, and the per-row pass below sets rate 5 with calcCode "S_Elig"; amount "50"
            // with percent "5" fails here.
            if ( ( amountUsed && rateAmount != "0" ) && percentUsed && ratePercent != "0")
            {
                AddError("Error: Row contains non zero values for both \"Rate Amount\" and \"Rate Percent\"" );
                result = false;
            }

            if (!result)
            {
                //if there are row issues, we need to stop processing and get out of here
                if( employee != null)
                {
                    // passIDs is filled only when an employee was found, naming its Id and
                    // company.
                    passIDs = string.Format("for employee {0} in company {1} at", employee.Id, employee.Co);
                }
                return result;
            }


            // Pivot rows already put or updated their entities in DeductionsToImport inside the
            // loop, so no per-row entity is built.
            if (deductionProcessed)
            {
                return result;
            }

            // A non-pivot row becomes one new EDed under this.Company.Co, seeded with the
            // company's defaults for the row's dcode. Take(1) then SingleOrDefault returns the
            // first match, or null.
            EDed newEntity = EDed.CreateEntity(true);
            newEntity.Co = this.Company.Co;
            newEntity.Id = employee.Id;
            newEntity.Dcode = code;
            CDed defaults = CompanyDeductions.Where(d => d.Dcode == newEntity.Dcode)
                .Take(1).SingleOrDefault();

            newEntity.ApplyCompanyLevelSettings(defaults);

            // Stays true unless a SetProperty call throws. A thrown setter drops the whole entity
            // but leaves result true.
            bool rowContainsValues = true;

            // This second pass uses the same position pairing and skip rules. Unlike the first,
            // ratePercent and rateAmount now hold every column's value, so the rate choice does
            // not depend on column order.
            int i = 0;
            foreach (string cellData in RowData)
            {
                string colName = FileImportSched.Columns[i];

                var map = FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();
                bool doNotImport = false;
                if (map != null
                    && map.IsExistingEntity
                    && map.ColumnType.DoNotImport.ToBool())
                {
                    doNotImport = true;
                }

                i += 1;

                if (colName.EqualsIgnoreCase("*SKIP*")
                    || doNotImport)
                {
                    // skip column
                }
                else
                {
                    // calcCode, PlanType, ssn, clock, guidField and ArrearPriority columns are not
                    // copied onto the entity; calcCode comes from the defaults or the rate rules
                    // below.
                    if (!colName.EqualsIgnoreCase(EDed.DBFieldName.CalcCode.ToString()))
                    {
                        if (!colName.EqualsIgnoreCase(EDed.DBFieldName.PlanType.ToString())
                            && !colName.EqualsIgnoreCase("ssn")
                            && !colName.EqualsIgnoreCase("clock")
                            && !colName.EqualsIgnoreCase("guidField"))
                        {
                            if (!colName.EqualsIgnoreCase(EDed.DBFieldName.ArrearPriority.ToString()))
                            {
                                // Each property set is guarded, so one bad value logs its column
                                // and value and the rest of the row is still tried.
                                try
                                {
                                    if (colName.EqualsIgnoreCase("rate amount"))
                                    {
                                        if ((string.IsNullOrWhiteSpace(ratePercent) || ratePercent == "0")
                                            && !string.IsNullOrWhiteSpace(cellData))
                                        {
                                            newEntity.SetProperty("rate", cellData);
                                            newEntity.SetProperty("calcCode", null);
                                        }
                                    }
                                    else if (colName.EqualsIgnoreCase("rate percent"))
                                    {
                                        if ((string.IsNullOrWhiteSpace(rateAmount) || rateAmount == "0")
                                            && !string.IsNullOrWhiteSpace(cellData))
                                        {
                                            newEntity.SetProperty("rate", cellData);
                                            newEntity.SetProperty("calcCode", "S_Elig");
                                        }
                                    }
                                    else if (colName.EqualsIgnoreCase("amount"))
                                    {
                                        newEntity.SetProperty("rate", cellData);
                                    }
                                    else
                                    {
                                        newEntity.SetProperty(colName, cellData);
                                    }
                                }
                                catch (Exception expEntityProperty)
                                {
                                    AddError(string.Format("Error setting {0} field '{1}' value to '{2}': {3}.",
                                            FileImportSched.LoggingDescription,
                                            colName,
                                            cellData,
                                            expEntityProperty.Message));
                                    rowContainsValues = false;
                                }
                            }
                        }
                    }
                }
            }

            if (rowContainsValues)
            {
                // Only an entity whose every property set succeeded is queued.
                DeductionsToImport.Add(newEntity);
            }
            return result;
        }

        /// <summary>
        /// Check Row Data for all emtpy values.
        /// </summary>
        /// <param name="RowData">Row of data to check</param>
        /// <returns>True if all fields are empty.</returns>
        private bool EDedDataRowIsEmpty(List<string> RowData)
        {
            // Starts true, so a row with no cells, or with only skipped and key columns, counts as
            // empty.
            bool result = true;

            int i = 0;
            foreach (string cellData in RowData)
            {
                // Uses the same positional pairing and skip rules as EDedValidateDataRow.
                string colName = FileImportSched.Columns[i];

                var map = FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();
                bool doNotImport = false;
                if (map != null
                    && map.IsExistingEntity
                    && map.ColumnType.DoNotImport.ToBool())
                {
                    doNotImport = true;
                }

                i += 1;

                if (colName.EqualsIgnoreCase("*SKIP*")
                    || doNotImport)
                {
                    // skip column
                }
                else
                {
                    // co, id, dcode, startdate and enddate do not count as content, so a row
                    // holding only keys and dates is empty.
                    if (!(colName.ToLower() == "co" || colName.ToLower() == "id" || colName.ToLower() == "dcode" ||
                        colName.ToLower() == "startdate" || colName.ToLower() == "enddate"))
                    {
                        // Only the exact empty string counts as empty: a single space is a value
                        // and returns false at once.
                        if (cellData != "")
                        {
                            return false;
                        }
                    }
                }
            }

            return result;
        }

        #endregion Private Methods
    }
}
