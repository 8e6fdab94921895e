/*
 * Imports employee accrual records from a file in three stages that share the AccrualsToImport
 * list and the m_IDsForImport and m_ItemCodesForImport lists. EAccrValidateDataRow checks one
 * row's values, paired by position with FileImportSched.Columns, and queues EAccr entities. Pivot
 * columns merge into one entity per company, employee and item code, while each ordinary row adds
 * its own entity. EAccrPreprocess reads the queue and, for employees not in the file, shortens
 * their stored records for the same item codes so none ends after m_PreprocessEndDate. EAccrImport
 * then compares each queued entry with the stored record of the same start date and either closes
 * that record, replaces it, or skips the entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.JobProcessors.JobHelpers.DataImport
{
    public partial class GenericImport : DataImportFileBase
    {
        /// <summary>
        /// Works from the entities already queued in AccrualsToImport, so it sees item codes only
        /// after rows have been validated. It returns false if any save failed, but it keeps
        /// processing the remaining records.
        /// </summary>
        private bool EAccrPreprocess()
        {
            bool returnBool = true;

            // Add employee/bcode combos which are found within the source file
            foreach (var item in this.AccrualsToImport)
            {
                // Collects the employee ids present in the file, so the second loop below leaves
                // those employees untouched.
                if (!m_IDsForImport.Contains(item.Id))
                    m_IDsForImport.Add(item.Id);

                // The item codes collected here decide which stored accruals of the other
                // employees get shortened. If the queue is empty, only codes already held in
                // m_ItemCodesForImport are used.
                if (!m_ItemCodesForImport.Contains(item.Bcode))
                    m_ItemCodesForImport.Add(item.Bcode);
            }

            // Add employee/bcode combos for all existing employees which meet certain criteria:
            foreach (var emp in EInfo.GetEmployees(Company.Co))
            {
                // Only employees absent from the file are changed. For each item code seen in the
                // file, each of their stored records ending after m_PreprocessEndDate is cut back
                // to end on that date.
                if (!m_IDsForImport.Contains(emp.Id))
                {
                    foreach (var itemCode in m_ItemCodesForImport.Distinct())
                    {
                        List<EAccr> accrListForEmp = EAccr.GetList(emp.Co, emp.Id).Where(t =>
                            t.Bcode.EqualsIgnoreCase(itemCode)
                            &&
                            t.EndDate.ToDate() > m_PreprocessEndDate.ToDate()).ToList();

                        foreach (var itemForCode in accrListForEmp)
                        {
                            // Do not create new future dated records, simply update the records to be the last day of the current pay period.
                            // Update End Date of the "existing" local copy.
                            itemForCode.EndDate = m_PreprocessEndDate;

                            // Keeps the record's range from inverting. For example, a record
                            // starting on day 20 with a preprocess end on day 15 becomes a one-day
                            // range on day 15.
                            if (itemForCode.EndDate.ToDate() < itemForCode.StartDate.ToDate())
                                itemForCode.StartDate = itemForCode.EndDate;

                            // A failed save is logged with the entity's errors and sets the result
                            // to false. The loop then continues with the next record.
                            if (itemForCode.Save())
                            {
                                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Update, emp.Co, emp.Id,
                                    FileImportSched.LoggingDescription, itemForCode.Bcode, "", "", m_PreprocessEndDate));
                            }
                            else
                            {
                                AddError(SFileImportLogItem.ItemAction.Update, emp.Id, emp.Co, itemForCode.Bcode,
                                    itemForCode.Errors, "");
                                returnBool = false;
                            }
                        }
                    }
                }
            }

            return returnBool;
        }

        /// <summary>
        /// Validates one file row and queues its data as EAccr entities in AccrualsToImport,
        /// returning false on any invalid field. When the employee was resolved, passIDs is filled
        /// with a phrase naming the employee and company for the caller's message.
        /// </summary>
        private bool EAccrValidateDataRow(List<string> RowData, ref string passIDs)
        {
            var isValid = true;
            var bcode = string.Empty;
            var startDate = string.Empty;
            var endDate = string.Empty;
            // Set when a mapped pivot column is met. A pivoted row is queued entirely inside the
            // column loop and never reaches the plain-row path below.
            var isPivoted = false;
            EInfo employee = null;

            // Company and employee are resolved before any column is read. A missing company is
            // logged here, while a missing employee simply returns false and leaves passIDs as it
            // was.
            if (RowDataLookupsAreGood(RowData))
            {
                CInfo compInfo = GetCompany(RowData);
                if (compInfo == null)
                {
                    FileImportSched.AddError("Company not found in Row.");
                    return false;
                }
                FileImportSched.currentCompany = compInfo.Co;

                employee = GetEmployee(RowData, false, false);

                if (employee == null)
                    return false;

                // The validator gets the row's company as well, so its accrual and field checks
                // run against that company.
                m_Validator.currentCompany = FileImportSched.currentCompany;

                // index pairs each value in RowData with the column name at the same position. A
                // row with more values than FileImportSched.Columns has names would index past the
                // end.
                var index = 0;
                foreach (var currentColumn in RowData)
                {
                    var colName = FileImportSched.Columns[index];
                    var colMapping = FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();
                    var colIsDoNotImport = false;
                    if (colMapping != null && colMapping.IsExistingEntity && colMapping.ColumnType.DoNotImport.ToBool())
                        colIsDoNotImport = true;

                    // index advances before the skip test, so skipped columns still use up their
                    // position.
                    index += 1;
                    // Columns named *SKIP*, or mapped to a stored mapping flagged DoNotImport, are
                    // neither validated nor imported.
                    if (colName.EqualsIgnoreCase("*SKIP*") || colIsDoNotImport)
                        continue;

                    // Checks the value by column name: accrual codes against CompanyAccruals, then
                    // dates, numbers, booleans, and item status up to 10 characters. Only the
                    // bcode, startdate and enddate values are kept, and column names not listed
                    // pass unchecked.
                    switch (colName.ToLower())
                    {
                        case "bcode":
                            if (!m_Validator.Accrual(currentColumn, CompanyAccruals))
                                isValid = false;
                            // bcode is kept even when the code fails validation, because isValid
                            // already carries that failure.
                            bcode = currentColumn;
                            break;
                        case "startdate":
                            if (!m_Validator.IsValidDate(colName, currentColumn))
                            {
                                isValid = false;
                                break;
                            }
                            else
                            {
                                startDate = currentColumn;
                                break;
                            }
                        case "enddate":
                            if (!m_Validator.IsValidDate(colName, currentColumn))
                            {
                                isValid = false;
                                break;
                            }
                            else
                            {
                                endDate = currentColumn;
                                break;
                            }
                        case "lastcleardate":
                        case "lastaccruedate":
                        case "lengthofservice":
                            if (!m_Validator.IsValidDate(colName, currentColumn))
                                isValid = false;
                            break;
                        case "hours":
                        case "usedhours":
                        case "maximum":
                        case "availablehours":
                        case "probationhours":
                        case "amount":
                        case "availabledollars":
                        case "carryovermaximum":
                        case "probationdollars":
                        case "maxnegativeallowedoverride":
                        case "rate":
                        case "totaldollars":
                        case "totalhours":
                        case "useddollars":
                            if (!m_Validator.IsNumber(colName, currentColumn))
                                isValid = false;
                            break;
                        case "overridehours":
                        case "overrideamount":
                        case "overriderate":
                        case "allownegativeoverride":
                            if (!m_Validator.IsBoolean(colName, currentColumn))
                                isValid = false;
                            break;
                        case "itemstatus":
                            if (!m_Validator.StringLength(colName, currentColumn, 10))
                                isValid = false;
                            break;
                        case "id":
                        case "ssn":
                            break;
                    }

                    // Make sure end date isn't before start date
                    if (!string.IsNullOrEmpty(startDate) && !string.IsNullOrEmpty(endDate))
                    {
                        // This runs after every column once both dates are known, so the pair is
                        // caught whichever column comes first in the row.
                        if (endDate.ToDate() < startDate.ToDate())
                        {
                            this.AddError(string.Join(";\n",
                                new string[] {"End Date cannot be before Start Date"}));
                            isValid = false;
                        }
                    }

                    // Is database entity?
                    if ((colMapping != null) && (colMapping.IsExistingEntity))
                    {
                        // A pivot column's mapping is flagged IsPivot and names an item code in
                        // EntityCode. Its value is validated by the mapped EntityField rather than
                        // by the column name, although messages still carry the column name.
                        if (colMapping.ColumnType.IsPivot.ToBool() && !string.IsNullOrEmpty(colMapping.EntityCode))
                        {
                            isPivoted = true;
                            // This function is utilized to flag data rows as being pivoted, but also
                            // must validate the field data prior to leaving this function.
                            switch (colMapping.EntityField.ToLower())
                            {
                                case "bcode":
                                    if (!m_Validator.Accrual(currentColumn, CompanyAccruals))
                                        isValid = false;
                                    bcode = currentColumn;
                                    break;
                                case "startdate":
                                    if (!m_Validator.IsValidDate(colName, currentColumn))
                                    {
                                        isValid = false;
                                        break;
                                    }
                                    else
                                    {
                                        startDate = currentColumn;
                                        break;
                                    }
                                case "enddate":
                                    if (!m_Validator.IsValidDate(colName, currentColumn))
                                    {
                                        isValid = false;
                                        break;
                                    }
                                    else
                                    {
                                        endDate = currentColumn;
                                        break;
                                    }
                                case "lastcleardate":
                                case "lastaccruedate":
                                case "lengthofservice":
                                    if (!m_Validator.IsValidDate(colName, currentColumn))
                                        isValid = false;
                                    break;
                                case "hours":
                                case "usedhours":
                                case "maximum":
                                case "availablehours":
                                case "probationhours":
                                case "amount":
                                case "availabledollars":
                                case "carryovermaximum":
                                case "probationdollars":
                                case "maxnegativeallowedoverride":
                                case "rate":
                                case "totaldollars":
                                case "totalhours":
                                case "useddollars":
                                    if (!m_Validator.IsNumber(colName, currentColumn))
                                        isValid = false;
                                    break;
                                case "overridehours":
                                case "overrideamount":
                                case "overriderate":
                                case "allownegativeoverride":
                                    if (!m_Validator.IsBoolean(colName, currentColumn))
                                        isValid = false;
                                    break;
                                case "itemstatus":
                                    if (!m_Validator.StringLength(colName, currentColumn, 10))
                                        isValid = false;
                                    break;
                                case "id":
                                case "ssn":
                                    break;
                            }

                            // Validation ends as soon as a pivot column is reached with isValid
                            // false, whether this column or an earlier one failed. passIDs is not
                            // filled on this path.
                            if (!isValid)
                                return isValid;

                            // The item code comes from the mapping rather than the row, so every
                            // pivot column of one code feeds the same entity.
                            string ItemCode = colMapping.EntityCode;

                            if (!m_Validator.Accrual(ItemCode, this.CompanyAccruals))
                                return false;

                            // Reuses an entity already queued for this company, employee and code.
                            // This lets several pivot columns, and later pivot rows for the same
                            // employee, fill in one EAccr instead of adding duplicates.
                            var importEntity = AccrualsToImport.Where(t =>
                                    t.Co.EqualsIgnoreCase(employee.Co)
                                    && t.Id.EqualsIgnoreCase(employee.Id)
                                    && t.Bcode.EqualsIgnoreCase(ItemCode))
                                .FirstOrDefault();

                            if (importEntity == null)
                            {
                                importEntity = EAccr.CreateEntity(true);

                                // Set the properties from the file prior to the distributed properties. This 
                                //   will allow the import file to override employee based settings
                                importEntity.Co = employee.Co;
                                importEntity.Id = employee.Id;
                                importEntity.Bcode = ItemCode;

                                // Defaults come from the matching company accrual. The date step
                                // runs only when that accrual has a Frequency other than eeann and
                                // the Frequency matches a stored entry in CompanyFrequencies,
                                // using Company.CurrentCheckDate.
                                CAccr companyEntity = CompanyAccruals.Where(d => (d.Bcode == importEntity.Bcode)).FirstOrDefault();
                                if (companyEntity != null && companyEntity.IsExistingEntity)
                                {
                                    importEntity.ApplyCompanyLevelSettings(companyEntity);
                                    if (!string.IsNullOrEmpty(companyEntity.Frequency))
                                    {
                                        CFreq freqEntity = null;
                                        if (!companyEntity.Frequency.EqualsIgnoreCase("eeann"))
                                        {
                                            freqEntity =
                                                CompanyFrequencies.Where(f => f.Frequency == companyEntity.Frequency)
                                                    .FirstOrDefault();
                                            if (freqEntity != null && freqEntity.IsExistingEntity)
                                            {
                                                importEntity.SetImportantDates(employee, Company.CurrentCheckDate,
                                                    companyEntity, freqEntity);
                                            }
                                        }
                                    }
                                }

                                AccrualsToImport.Add(importEntity);
                            }

                            // Writes the value into the field named by the mapping, for newly
                            // created and reused entities alike.
                            importEntity.SetProperty(colMapping.EntityField, currentColumn);
                        }
                    }
                }
            }
            else
            {
                isValid = false;
            }

            // passIDs is filled only when an employee was resolved, so a row rejected for its
            // lookups leaves it as the caller passed it.
            if (!isValid)
            {
                if (employee != null)
                    passIDs = $"for employee {employee.Id} in company {employee.Co} at";

                return isValid;
            }

            // Pivot rows have already been added to the import list above
            if (isPivoted)
                return isValid;

            // This is a normal data row and not consumed by the record that was added/updated by the "pivot" data rows.

            // always set the company and employee ids for this imported record.
            var newEntity = EAccr.CreateEntity(true);
            newEntity.Co = Company.Co;
            newEntity.Id = employee.Id;
            newEntity.Bcode = bcode;
            // Applies the same company defaults and frequency dates as the pivot path, so file
            // values set in the loop below take precedence over them.
            CAccr importEntityCompany = CompanyAccruals.Where(d => (d.Bcode == newEntity.Bcode)).FirstOrDefault();
            if (importEntityCompany != null && importEntityCompany.IsExistingEntity)
            {
                newEntity.ApplyCompanyLevelSettings(importEntityCompany);
                if (!string.IsNullOrEmpty(importEntityCompany.Frequency))
                {
                    CFreq freqEntity = null;
                    if (!importEntityCompany.Frequency.EqualsIgnoreCase("eeann"))
                    {
                        freqEntity = CompanyFrequencies.Where(f => f.Frequency == importEntityCompany.Frequency).FirstOrDefault();
                        if (freqEntity != null && freqEntity.IsExistingEntity)
                        {
                            newEntity.SetImportantDates(employee, Company.CurrentCheckDate, importEntityCompany, freqEntity);
                        }
                    }
                }
            }

            // Second pass over the row, which copies each remaining value onto the new entity by
            // column name. It uses the same position pairing and skip rules as the validation
            // loop.
            var allPropsAreValid = true;
            var index2 = 0;
            foreach (string currentColumn in RowData)
            {
                //  Skip the current column
                //  Skip if this is Do Not Import
                var colName = this.FileImportSched.Columns[index2];
                var colMapping = this.FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();
                var colIsDoNotImport = false;
                if (colMapping != null && colMapping.IsExistingEntity && colMapping.ColumnType.DoNotImport.ToBool())
                    colIsDoNotImport = true;

                index2 += 1;
                if (colName.EqualsIgnoreCase("*SKIP*") || colIsDoNotImport)
                    continue;

                // SetProperty is never called for these columns, so a file value for co, id, ssn,
                // clock, guidfield or bcode does not reach the entity here.
                if (colName.EqualsIgnoreCase(EAccr.DBFieldName.Co.ToString()) ||
                    colName.EqualsIgnoreCase(EAccr.DBFieldName.Id.ToString()) ||
                    colName.EqualsIgnoreCase("ssn") ||
                    colName.EqualsIgnoreCase("clock") ||
                    colName.EqualsIgnoreCase("guidfield") ||
                    colName.EqualsIgnoreCase(EAccr.DBFieldName.Bcode.ToString()))
                {
                    // do not change the ids or the item code
                    continue;
                }

                // A value that SetProperty rejects is logged with the field name and the exception
                // message. The remaining columns are still tried, so every bad value gets
                // reported.
                try
                {
                    EntityBaseClass.SetProperty(newEntity, colName, currentColumn);
                }
                catch (Exception ex)
                {
                    this.AddError(string.Format("Error setting {0} field '{1}' value to '{2}': {3}.",
                        this.FileImportSched.LoggingDescription, colName, currentColumn,
                        ex.Message));
                    allPropsAreValid = false;
                }
            }
            
            // An entity with any failed field is left out of AccrualsToImport. The method still
            // returns isValid, so that failure shows only through the logged error.
            if (allPropsAreValid)
            {
                AccrualsToImport.Add(newEntity);
            }

            return isValid;
        }

        /// <summary>
        /// Writes each queued entity. It fills in default dates, finds the stored record with the
        /// same employee, code and start date, and then closes that record, replaces it, or skips
        /// the entry. It returns false when closing or adding during a replacement fails.
        /// </summary>
        private bool EAccrImport()
        {
            var returnBool = true;
            // eoy is the far-future end date given to entries without one, and the checks below
            // treat it as meaning open-ended.
            var eoy = new DateTime(2100, 12, 31);
            foreach (var newEntity in AccrualsToImport)
            {
                var empInfo = EInfo.GetEmployee(newEntity.Co, newEntity.Id);

                // The schedule's current company follows each entity in turn.
                this.FileImportSched.currentCompany = newEntity.Co;
                var compInfo = CInfo.GetByPrimaryKey(newEntity.Co);
                // A missing start date, or one on or before the minimum date literal, becomes
                // today's date. That date is also the start date used to find the stored record.
                if (string.IsNullOrEmpty(newEntity.StartDate) ||
                    newEntity.StartDate.ToDate() <= new DateTime(1900, 1, 1))
                    newEntity.StartDate = DateTime.Now.ToShortDateString();

                // After this, every entry reaches the checks below with a non-empty EndDate.
                if (string.IsNullOrEmpty(newEntity.EndDate))
                    newEntity.EndDate = new DateTime(2100, 12, 31).ToShortDateString();

                // Looks up by Company.Co together with the entry's employee, code and start date,
                // so only a stored record of the same code starting on that date is considered.
                var existingEntity = EAccr.GetList(Company.Co, newEntity.Id, newEntity.Bcode, newEntity.StartDate.ToShortDate(), false).FirstOrDefault();

                // Check for zero'd balance record
                var isZeroBalanceRecord = false;
                // A zero-balance entry has no clear, accrue or service date, no positive amount,
                // hour, rate or limit, and no override flag. Such an entry is never added as a new
                // record and can only close a stored one.
                if (newEntity.LastClearDate == "" && newEntity.LastAccrueDate == "" &&
                    newEntity.LengthOfService == "" && newEntity.Amount.ToDouble() <= 0 &&
                    newEntity.AvailableDollars.ToDouble() <= 0 && newEntity.AvailableHours.ToDouble() <= 0 &&
                    newEntity.CarryOverMaximum.ToDouble() <= 0 && newEntity.Hours.ToDouble() <= 0 &&
                    newEntity.Maximum.ToDouble() <= 0 && newEntity.MaxNegativeAllowedOverride.ToDouble() <= 0 &&
                    newEntity.ProbationDollars.ToDouble() <= 0 && newEntity.ProbationHours.ToDouble() <= 0 &&
                    newEntity.Rate.ToDouble() <= 0 && newEntity.TotalDollars.ToDouble() <= 0 &&
                    newEntity.TotalHours.ToDouble() <= 0 && newEntity.UsedDollars.ToDouble() <= 0 &&
                    newEntity.UsedHours.ToDouble() <= 0 && newEntity.AllowNegativeOverride == "" &&
                    newEntity.OverrideAmount == "" && newEntity.OverrideHours == "" && newEntity.OverrideRate == "")
                {
                    isZeroBalanceRecord = true;
                }

                var dateAvailable = false;
                if (existingEntity != null && existingEntity.IsExistingEntity)
                {
                    this.AddDebugMsg(string.Format("newEntity.Rate == {0},      newEntity.Amount == {1}", newEntity.Rate, newEntity.Amount));
                    this.AddDebugMsg(string.Format("existingEntity.Rate = {0},  existingEntity.Amount = {1}", existingEntity.Rate, existingEntity.Amount));
                    this.AddDebugMsg(string.Format("newEntity.StartDate == {0}, newEntity.EndDate == {1}", newEntity.StartDate.ToShortDate(), newEntity.EndDate.ToShortDate()));
                    this.AddDebugMsg(string.Format("existingEntity.StartDate = {0}, existingEntity.EndDate = {1}", existingEntity.StartDate.ToShortDate(), existingEntity.EndDate.ToShortDate()));
                    AddDebugMsg($"AccrIsUpdated = {this.EAccrIsUpdated(existingEntity, newEntity).ToString()} ");

                    // The empty branch runs when Rate and Amount both differ from the text 0, or
                    // when the stored record ends on or before now, and it lets the entry fall
                    // through to the checks below. Because the comparison is on text, an empty
                    // Rate and an empty Amount make the first test true.
                    if ((newEntity.Rate != "0" && newEntity.Amount != "0") || existingEntity.EndDate.ToShortDate() <= DateTime.Now)
                    {
                        // Do nothing for now
                    }
                    else
                    {
                        // EndDate was defaulted above, so exactly one of these two branches runs.
                        // An open-ended entry closes the stored record today, and a dated entry
                        // closes it on its own end date. In both cases the entry itself is
                        // skipped.
                        if (string.IsNullOrEmpty(newEntity.EndDate) || newEntity.EndDate.ToShortDate() == eoy)
                        {
                            this.AddDebugMsg("Accr_End_2a");
                            this.EAccrEndDateExisting(existingEntity, System.DateTime.Now.ToShortDateString());
                        }
                        if (!string.IsNullOrEmpty(newEntity.EndDate) && newEntity.EndDate.ToShortDate() != eoy)
                        {
                            this.AddDebugMsg("Accr_End_2b");
                            this.EAccrEndDateExisting(existingEntity, newEntity.EndDate);
                        }
                        continue;
                    }


                    // A zero-balance entry whose real end date differs from the stored one only
                    // moves the stored end date and is not added.
                    if (!(string.IsNullOrEmpty(newEntity.EndDate)) && newEntity.EndDate.ToShortDate() != eoy && newEntity.EndDate.ToDate() != existingEntity.EndDate.ToDate() && isZeroBalanceRecord)
                    {
                        this.AddDebugMsg("Accr_End_1");
                        this.EAccrEndDateExisting(existingEntity, newEntity.EndDate);
                        continue;
                    }

                    // A changed entry closes the stored record on the day before the new start and
                    // brings the stored LastAccrueDate back through newLast. Only a successful
                    // save there makes the entry eligible to be added below.
                    if (this.EAccrIsUpdated(existingEntity, newEntity) && !isZeroBalanceRecord)
                    {
                        string newLast = string.Empty;
                        if (this.EAccrEndDateExisting(existingEntity, newEntity, ref newLast))
                        {
                            dateAvailable = true;
                        }
                        else
                        {
                            returnBool = false;
                        }

                        // When the stored record has a last accrue date, it overwrites any value
                        // the file gave, so the new record continues from it.
                        if (!String.IsNullOrEmpty(newLast))
                            newEntity.LastAccrueDate = newLast;
                    }
                    else
                    {
                        this.AddInfoMsg($"Skipping accrual {newEntity.Bcode} for employee {newEntity.Id} in company {Company.Co}, record exists.");
                    }
                }
                else
                {
                    // With no stored record for this start date, the entry is eligible to be
                    // added.
                    dateAvailable = true;
                }

                // Zero-balance entries are never added, whether or not a stored record exists.
                if (dateAvailable && !isZeroBalanceRecord)
                {
                    if (!EAccrAddNew(newEntity))
                        returnBool = false;
                }
            }

            return returnBool;
        }

        /// <summary>
        /// Reports whether any changed field of the new entity differs from the stored record,
        /// ignoring the keys, the override flags, EndDate and UseDollars. Each remaining field is
        /// compared through DataIsUpdated, and a single difference is enough to return true.
        /// </summary>
        private bool EAccrIsUpdated(SelleNex.KYSSEntities.Entity.EAccr existingEntity, SelleNex.KYSSEntities.Entity.EAccr newEntity)
        {

            bool bIsDirty = false;
            // Only fields that GetChangedFields reports for the new entity are compared; fields it
            // does not list are never checked.
            Hashtable ht = newEntity.GetChangedFields();
            foreach (DictionaryEntry d in ht)
            {
                string fieldname = d.Key.ToString();

                if (fieldname.EqualsIgnoreCase(EAccr.DBFieldName.Co.ToString()) ||
                    fieldname.EqualsIgnoreCase(EAccr.DBFieldName.Id.ToString()) ||
                    fieldname.EqualsIgnoreCase(EAccr.DBFieldName.Bcode.ToString()) ||
                    fieldname.EqualsIgnoreCase(EAccr.DBFieldName.AllowNegativeOverride.ToString()) ||
                    fieldname.EqualsIgnoreCase(EAccr.DBFieldName.OverrideAmount.ToString()) ||
                    fieldname.EqualsIgnoreCase(EAccr.DBFieldName.EndDate.ToString()) ||
                    fieldname.EqualsIgnoreCase(EAccr.DBFieldName.OverrideHours.ToString()) ||
                    fieldname.EqualsIgnoreCase(EAccr.DBFieldName.OverrideRate.ToString()) ||
                    fieldname.EqualsIgnoreCase(EAccr.DBFieldName.UseDollars.ToString())
                    )
                {
                    // continue if the fieldname is any of the above.
                }
                else
                {
                    string existingValue = EntityBaseClass.GetProperty(existingEntity, fieldname);
                    string newValue = EntityBaseClass.GetProperty(newEntity, fieldname);

                    bool bIsUpdated = true;

                    bIsUpdated = DataIsUpdated(fieldname, existingValue, newValue);
                    if (bIsUpdated)
                        bIsDirty = true;
                }
            }

            return bIsDirty;
        }

        /// <summary>
        /// Closes a stored record on the given end date and saves it, logging an update with its
        /// available hours and new end date. If the save fails, it logs the errors and returns
        /// false. No start-date adjustment is made here.
        /// </summary>
        private bool EAccrEndDateExisting(SelleNex.KYSSEntities.Entity.EAccr existingEntity, string endDate)
        {
            bool returnBool = true;

            existingEntity.EndDate = endDate;


            if (existingEntity.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Update,
                                    existingEntity.Co, existingEntity.Id,
                                    this.FileImportSched.LoggingDescription, existingEntity.Bcode,
                                    "AvailableHours", existingEntity.AvailableHours, existingEntity.EndDate.ToShortDateString()));

            }
            else
            {
                AddError(SFileImportLogItem.ItemAction.Update, existingEntity.Id,
                    existingEntity.Co,
                    existingEntity.Bcode,
                    existingEntity.Errors, "");
                returnBool = false;
            }

            return returnBool;
        }

        /// <summary>
        /// Closes a stored record on the day before the new entity starts, pulling its start back
        /// when the range would otherwise invert. It hands the stored LastAccrueDate back through
        /// LastDate for use on the new record.
        /// </summary>
        private bool EAccrEndDateExisting(SelleNex.KYSSEntities.Entity.EAccr existingEntity,
            SelleNex.KYSSEntities.Entity.EAccr newEntity, ref string LastDate)
        {
            bool returnBool = true;
            // For a new start on the first day of a month, the stored record ends on the last day
            // of the previous month.
            existingEntity.EndDate = newEntity.StartDate.ToDate().AddDays(-1).ToShortDateString();
            if (existingEntity.EndDate.ToDate() < existingEntity.StartDate.ToDate())
                existingEntity.StartDate = existingEntity.EndDate;

            // LastDate is read before the save, so the caller receives it even when the save
            // fails.
            LastDate = existingEntity.LastAccrueDate;
            if (existingEntity.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Update,
                    existingEntity.Co, existingEntity.Id,
                    this.FileImportSched.LoggingDescription, existingEntity.Bcode,
                    "AvailableHours", existingEntity.AvailableHours, existingEntity.EndDate.ToShortDateString()));

            }
            else
            {
                AddError(SFileImportLogItem.ItemAction.Update, existingEntity.Id, existingEntity.Co,
                    existingEntity.Bcode, existingEntity.Errors, "");
                returnBool = false;
            }

            return returnBool;
        }
    }
}
