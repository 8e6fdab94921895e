/*
 * Saves benefit-plan records, dependents and employee rate rows during a generic file import. Each
 * successful save writes an info log item, and each failed one writes an error entry with the
 * entity's errors. A plan record is closed by stamping an end date, either one that is given or
 * the day before a newer record starts. A dependent is matched among the employee's dependents,
 * updated or inserted, and then linked to a covered-dependent record for its plan. Rate rows pass
 * through ERateValidateDataRow, which fills the shared RatesToImport list. ERatePreprocess and
 * ERateImport both walk that list, the first closing collected rate codes for employees outside it
 * and the second saving, updating or replacing each queued rate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.JobProcessors.JobHelpers.DataImport
{
    public partial class GenericImport : DataImportFileBase
    {
        /// <summary>
        /// Closes a stored plan record by writing the given end date and saving it. A successful
        /// save is logged as a Delete action carrying the end date, and a failed save logs the
        /// entity's errors and returns false. The end date is assigned before Save, so on failure
        /// the in-memory record still holds it.
        /// </summary>
        private Boolean EInsEndDateExisting(EIns existingEntity, String endDate)
        {
            Boolean result = true;

            existingEntity.EndDate = endDate;
            if (existingEntity.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Delete, existingEntity.Co, existingEntity.Id, FileImportSched.LoggingDescription, existingEntity.Icode, String.Empty, String.Empty, existingEntity.EndDate.ToShortDateString())
                    );
            }
            else
            {
                AddError(SFileImportLogItem.ItemAction.Delete, existingEntity.Id, existingEntity.Co, existingEntity.Icode, existingEntity.Errors, String.Empty);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Closes a stored plan record on the day before the new record starts, and returns the
        /// stored record's LastDate through the ref parameter. Example: a new StartDate of 3/1
        /// gives the old record an EndDate of 2/28, or 2/29 in a leap year.
        /// </summary>
        private Boolean EInsEndDateExisting(EIns existingEntity, EIns newEntity, ref String LastDate)
        {
            Boolean result = true;

            existingEntity.EndDate = newEntity.StartDate.ToDate().AddDays(-1).ToShortDateString();
            // If the old record starts on or after the new one, its computed end would fall before
            // its own start. Pulling the start back onto the end date leaves a one-day range
            // instead of a reversed one. Example: old start 3/10 and new start 3/1 give an end of
            // 2/28 and a start of 2/28.
            if (existingEntity.EndDate.ToDate() < existingEntity.StartDate.ToDate())
            {
                existingEntity.StartDate = existingEntity.EndDate;
            }
            // LastDate is read before Save, so the caller receives it whether or not the save
            // succeeds.
            LastDate = existingEntity.LastDate;
            if (existingEntity.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Delete, existingEntity.Co, existingEntity.Id, FileImportSched.LoggingDescription, existingEntity.Icode, String.Empty, String.Empty, existingEntity.EndDate.ToShortDateString())
                    );
            }
            else
            {
                AddError(SFileImportLogItem.ItemAction.Delete, existingEntity.Id, existingEntity.Co, existingEntity.Icode, existingEntity.Errors, String.Empty);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Saves a new plan record unchanged and returns whether the save worked. Success is logged
        /// as a New action carrying the start date, and failure logs the entity's errors.
        /// </summary>
        private Boolean EInsAddNew(EIns newEntity)
        {
            Boolean result = true;

            if (newEntity.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.New, newEntity.Co, newEntity.Id, FileImportSched.LoggingDescription, newEntity.Icode, String.Empty, String.Empty, newEntity.StartDate.ToShortDateString())
                    );
            }
            else
            {
                AddError(SFileImportLogItem.ItemAction.New, newEntity.Id, newEntity.Co, newEntity.Icode, newEntity.Errors, String.Empty);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Returns true without touching storage when the relationship is Employee or Self, in any
        /// case, or is empty. Otherwise it updates or inserts the dependent and then ensures a
        /// covered-dependent link exists under its plan ID. The result is false if either save
        /// fails; both failures are logged.
        /// </summary>
        public bool SaveDependent(EDep NewEntity)
        {
            Boolean result = true;

            if (NewEntity.Relationship.EqualsIgnoreCase("Employee") ||
                 NewEntity.Relationship.EqualsIgnoreCase("Self") ||
                 String.IsNullOrEmpty(NewEntity.Relationship))
            {
                return true;
            }

            // The match uses first name, last name and relationship, all ignoring case. If several
            // stored dependents match, the first one wins. A changed name in the file therefore
            // finds no match and inserts a new dependent instead of updating the old one.
            EDep ExistingEntity = EDep.GetList(NewEntity.Co, NewEntity.Id)
                .Where<EDep>(t => t.FirstName.EqualsIgnoreCase(NewEntity.FirstName) &&
                t.LastName.EqualsIgnoreCase(NewEntity.LastName) &&
                t.Relationship.EqualsIgnoreCase(NewEntity.Relationship)).FirstOrDefault();
            EInsCoveredDep CoveredDep = null;

            // For a match, every incoming field overwrites the stored one, including the plan ID.
            // A blank value in the file therefore clears the stored value, except for the two
            // dates that are defaulted below.
            if (ExistingEntity != null && ExistingEntity.IsExistingEntity)
            {
                ExistingEntity.Address1 = NewEntity.Address1;
                ExistingEntity.Address2 = NewEntity.Address2;
                ExistingEntity.Beneficiary = NewEntity.Beneficiary;
                ExistingEntity.BirthDate = NewEntity.BirthDate;
                ExistingEntity.City = NewEntity.City;
                ExistingEntity.Country = NewEntity.Country;
                ExistingEntity.Dependent = NewEntity.Dependent;
                ExistingEntity.EndDate = NewEntity.EndDate;
                ExistingEntity.FirstName = NewEntity.FirstName;
                ExistingEntity.Handicapped = NewEntity.Handicapped;
                ExistingEntity.LastName = NewEntity.LastName;
                ExistingEntity.MiddleName = NewEntity.MiddleName;
                ExistingEntity.Relationship = NewEntity.Relationship;
                ExistingEntity.Sex = NewEntity.Sex;
                ExistingEntity.Smoker = NewEntity.Smoker;
                ExistingEntity.Ssn = NewEntity.Ssn;
                ExistingEntity.StartDate = NewEntity.StartDate;
                ExistingEntity.State = NewEntity.State;
                ExistingEntity.StudentStatus = NewEntity.StudentStatus;
                ExistingEntity.Telephone = NewEntity.Telephone;
                ExistingEntity.Zip = NewEntity.Zip;
                ExistingEntity.einsID = NewEntity.einsID;

                // A blank start date, or one on or before 1/1/1900, is treated as missing and
                // replaced by today. A blank end date becomes the far-future value 12/31/2100.
                if (String.IsNullOrEmpty(ExistingEntity.StartDate) || ExistingEntity.StartDate.ToDate() <= new DateTime(1900, 1, 1))
                    ExistingEntity.StartDate = DateTime.Now.ToShortDateString();
                if (String.IsNullOrEmpty(ExistingEntity.EndDate))
                    ExistingEntity.EndDate = new DateTime(2100, 12, 31).ToShortDateString();

                // A row flagged as neither dependent nor beneficiary is saved as a dependent, so
                // every saved row carries at least one of the two flags.
                if (!ExistingEntity.Dependent.ToBool() && !ExistingEntity.Beneficiary.ToBool())
                    ExistingEntity.Dependent = Boolean.TrueString;

                // The covered-dependent step runs only after this save succeeds; a failed save
                // logs the dependent's errors under its last and first name.
                if (ExistingEntity.Save())
                {
                    AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Change, ExistingEntity.Co, ExistingEntity.Id, "Dependent", String.Empty, "Name", String.Format("{0}, {1}", ExistingEntity.LastName, ExistingEntity.FirstName), DateTime.Now.ToShortDateString())
                        );
                    // Looks for a link with this DependentID under the dependent's plan ID. An
                    // existing link is left as it is, even when its dates differ from the
                    // dependent's new dates.
                    CoveredDep = EInsCoveredDep.GetDependentList(ExistingEntity.Co, ExistingEntity.Id, ExistingEntity.einsID).Where<EInsCoveredDep>(t => t.DependentID.EqualsIgnoreCase(ExistingEntity.DependentID)
                        ).FirstOrDefault();

                    if (CoveredDep == null || !CoveredDep.IsExistingEntity)
                    {
                        // The new link copies the dependent's company, employee, dependent ID,
                        // plan ID and dates.
                        CoveredDep = EInsCoveredDep.CreateEntity(true);
                        CoveredDep.Co = ExistingEntity.Co;
                        CoveredDep.Id = ExistingEntity.Id;
                        CoveredDep.DependentID = ExistingEntity.DependentID;
                        CoveredDep.EinsID = ExistingEntity.einsID;
                        CoveredDep.StartDate = ExistingEntity.StartDate;
                        CoveredDep.EndDate = ExistingEntity.EndDate;
                        // These are the same date defaults the dependent received, so the link's
                        // range matches the dependent's.
                        if (String.IsNullOrEmpty(CoveredDep.StartDate) || CoveredDep.StartDate.ToDate() <= new DateTime(1900, 1, 1))
                            CoveredDep.StartDate = DateTime.Now.ToShortDateString();
                        if (String.IsNullOrEmpty(CoveredDep.EndDate))
                            CoveredDep.EndDate = new DateTime(2100, 12, 31).ToShortDateString();
                        if (CoveredDep.Save())
                        {
                            AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Change, ExistingEntity.Co, ExistingEntity.Id, "Covered Dependent", String.Empty, "DependentID", ExistingEntity.DependentID, DateTime.Now.ToShortDateString())
                                );
                        }
                        else
                        {
                            // The error is labeled with the DependentID. It sets the result to
                            // false, but the dependent saved above stays saved.
                            AddError(SFileImportLogItem.ItemAction.Change, ExistingEntity.Id, ExistingEntity.Co, String.Format("{0}", ExistingEntity.DependentID), CoveredDep.Errors, "covered dependent");
                            result = false;
                        }
                    }
                }
                else
                {
                    AddError(SFileImportLogItem.ItemAction.Change, ExistingEntity.Id, ExistingEntity.Co, String.Format("{0}, {1}", ExistingEntity.LastName, ExistingEntity.FirstName), ExistingEntity.Errors, "dependent");
                    result = false;
                }
            }
            else
            {
                // A new dependent receives the same date defaults and flag default as the update
                // path before its first save.
                if (String.IsNullOrEmpty(NewEntity.StartDate) || NewEntity.StartDate.ToDate() <= new DateTime(1900, 1, 1))
                    NewEntity.StartDate = DateTime.Now.ToShortDateString();
                if (String.IsNullOrEmpty(NewEntity.EndDate))
                    NewEntity.EndDate = new DateTime(2100, 12, 31).ToShortDateString();

                if (!NewEntity.Dependent.ToBool() && !NewEntity.Beneficiary.ToBool())
                    NewEntity.Dependent = Boolean.TrueString;

                if (NewEntity.Save())
                {
                    AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.New, NewEntity.Co, NewEntity.Id, "Dependent", String.Empty, "Name", String.Format("{0}, {1}", NewEntity.LastName, NewEntity.FirstName), DateTime.Now.ToShortDateString())
                        );

                    // The link is built only after the dependent has saved, and it copies
                    // NewEntity.DependentID at that point. If the dependent save fails, no link is
                    // attempted.
                    CoveredDep = EInsCoveredDep.CreateEntity(true);
                    CoveredDep.Co = NewEntity.Co;
                    CoveredDep.Id = NewEntity.Id;
                    CoveredDep.DependentID = NewEntity.DependentID;
                    CoveredDep.EinsID = NewEntity.einsID;
                    CoveredDep.StartDate = NewEntity.StartDate;
                    CoveredDep.EndDate = NewEntity.EndDate;
                    if (String.IsNullOrEmpty(CoveredDep.StartDate) || CoveredDep.StartDate.ToDate() <= new DateTime(1900, 1, 1))
                        CoveredDep.StartDate = DateTime.Now.ToShortDateString();
                    if (String.IsNullOrEmpty(CoveredDep.EndDate))
                        CoveredDep.EndDate = new DateTime(2100, 12, 31).ToShortDateString();
                    if (CoveredDep.Save())
                    {
                        AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.New, NewEntity.Co, NewEntity.Id, "Covered Dependent", String.Empty, "DependentID", NewEntity.DependentID, DateTime.Now.ToShortDateString())
                            );
                    }
                    else
                    {
                        AddError(SFileImportLogItem.ItemAction.New, NewEntity.Id, NewEntity.Co, String.Format("{0}", NewEntity.DependentID), CoveredDep.Errors, "covered dependent");
                        result = false;
                    }
                }
                else
                {
                    AddError(SFileImportLogItem.ItemAction.New, NewEntity.Id, NewEntity.Co, String.Format("{0}, {1}", NewEntity.LastName, NewEntity.FirstName), NewEntity.Errors, "dependent");
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Collects employee IDs and rate codes from RatesToImport, leaving out the code Base.
        /// Then, for each company employee whose ID was not collected, it ends every rate of a
        /// collected code that runs past m_PreprocessEndDate. Example: if the queue holds code OT
        /// for employee 100 only, employee 200's OT rate ending 12/31/2100 is cut to end on
        /// m_PreprocessEndDate.
        /// </summary>
        private Boolean ERatePreprocess()
        {
            Boolean result = true;

            foreach (ERate t in RatesToImport)
            {
                // The Contains checks keep this loop from adding duplicates to either list.
                if (!m_IDsForImport.Contains(t.Id))
                    m_IDsForImport.Add(t.Id);
                if (!m_ItemCodesForImport.Contains(t.RateCode) && !t.RateCode.EqualsIgnoreCase("Base"))
                    m_ItemCodesForImport.Add(t.RateCode);
            }

            foreach (EInfo employee in EInfo.GetEmployees(Company.Co))
            {
                if (!m_IDsForImport.Contains(employee.Id))
                {
                    // Distinct also drops any duplicate codes the list held before this call.
                    foreach (String itemCode in m_ItemCodesForImport.Distinct())
                    {
                        // The rates are filtered by code and by an end date later than the cutoff,
                        // so rates already ending on or before the cutoff are untouched. The query
                        // is copied into a list before any rate is saved.
                        List<ERate> ratesToBeChanged = new List<ERate>(ERate.GetList(employee.Co, employee.Id, "", "").Where<ERate>(
                        t => t.RateCode.EqualsIgnoreCase(itemCode) && t.EndDate.ToDate() > m_PreprocessEndDate.ToDate()));

                        foreach (ERate c in ratesToBeChanged)
                        {
                            c.EndDate = m_PreprocessEndDate;
                            // This is the same guard as for plan records: a rate that starts after
                            // the cutoff becomes a one-day range on the cutoff date.
                            if (c.EndDate.ToDate() < c.StartDate.ToDate())
                            {
                                c.StartDate = c.EndDate;
                            }
                            if (c.Save())
                            {
                                // The log records the old rate and salary as a Delete action dated
                                // on the cutoff.
                                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Delete, employee.Co, employee.Id, FileImportSched.LoggingDescription, c.RateCode, "Rate/Salary", String.Format("{0}/{1}", c.Rate, c.Salary), m_PreprocessEndDate)
                                    );
                            }
                            else
                            {
                                AddError(SFileImportLogItem.ItemAction.Delete, employee.Id, employee.Co, c.RateCode, c.Errors, String.Empty);
                                result = false;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Validates one import row and, if it passes, adds rates to RatesToImport. Plain columns
        /// fill one new rate whose code comes from the ratecode column. A pivot column whose
        /// mapping has an entity code instead writes its value onto a shared rate for that code. On
        /// failure, passIDs gets an employee and company phrase when the employee is known, and the
        /// method returns false.
        /// </summary>
        private Boolean ERateValidateDataRow(List<String> RowData, ref String passIDs)
        {
            Boolean retVal = true;
            String RateCode = String.Empty;
            String RateStartDate = String.Empty;
            String RateEndDate = String.Empty;
            Boolean RateOverride = false;
            EInfo employee = null;

            if (RowDataLookupsAreGood(RowData))
            {
                // The company must resolve first, because currentCompany is set from it before the
                // employee lookup.
                CInfo company = GetCompany(RowData);
                if (company == null)
                {
                    FileImportSched.AddError("Company not found in Row.");
                    return false;
                }

                FileImportSched.currentCompany = company.Co;                
                employee = GetEmployee(RowData, false, false);

                // When GetEmployee returns null, the row fails without adding a message here, and
                // passIDs is left unchanged.
                if (employee == null)
                {
                    return false;
                }

                // need to reset the company lookup value for validation
                m_Validator.currentCompany = FileImportSched.currentCompany;

                // Columns and RowData are walked in step by position. The index is increased
                // before the skip check, so skipped columns keep the two aligned.
                Int32 index = 0;
                foreach (String dataColValue in RowData)
                {
                    String colName = FileImportSched.Columns[index];

                    SFileImportColumnMappingDetail mapping = FileImportSched.ColumnMappings
                       .Where<SFileImportColumnMappingDetail>(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();

                    Boolean colNotUsed = false;
                    // A column whose mapped type is marked DoNotImport is skipped the same way as
                    // a *SKIP* column.
                    if (mapping != null && mapping.IsExistingEntity && mapping.ColumnType.DoNotImport.ToBool())
                        colNotUsed = true;

                    index++;

                    if (colName.EqualsIgnoreCase("*SKIP*") || colNotUsed)
                        continue;

                    // This pass only validates. It keeps the rate code even when that code fails
                    // validation, and it keeps a date only when the date is valid.
                    switch (colName.ToLower())
                    {
                        case "ratecode":
                            {
                                if (!m_Validator.RateCode(dataColValue, this.CompanyRateCodes))
                                    retVal = false;

                                RateCode = dataColValue;
                            }
                            break;
                        case "startdate":
                            {
                                if (!m_Validator.IsValidDate(colName, dataColValue))
                                    retVal = false;
                                else
                                    RateStartDate = dataColValue;

                            }
                            break;
                        case "enddate":
                            {
                                if (!m_Validator.IsValidDate(colName, dataColValue))
                                    retVal = false;
                                else
                                    RateEndDate = dataColValue;
                            }
                            break;
                        case "rate":
                        case "salary":
                            {
                                if (!m_Validator.IsNumber(colName, dataColValue))
                                    retVal = false;

                            }
                            break;
                        case "rateper":
                            {
                                if (!m_Validator.RatePer(dataColValue))
                                    retVal = false;

                            }
                            break;
                    }

                    // The reversed-range check compares only dates that passed validation.
                    // Example: start 3/1 and end 2/1 add an error and fail the row.
                    if (!String.IsNullOrEmpty(RateStartDate) && !String.IsNullOrEmpty(RateEndDate) &&
                        RateEndDate.ToDate() < RateStartDate.ToDate())
                    {
                        AddError(String.Join(";\n", new string[] { "End Date cannot be before Start Date" }));
                        retVal = false;
                    }

                    // For a pivot column, the mapping's EntityField chooses the validation rather
                    // than the column name, and the rate code is fixed by EntityCode.
                    if (mapping != null && mapping.IsExistingEntity && mapping.ColumnType.IsPivot.ToBool() && !String.IsNullOrEmpty(mapping.EntityCode))
                    {
                        // This flag makes the row skip the plain-column pass after the loop.
                        RateOverride = true;
                        switch (mapping.EntityField.ToLower())
                        {
                            case "ratecode":
                                {
                                    if (!m_Validator.RateCode(dataColValue, this.CompanyRateCodes))
                                        retVal = false;

                                    RateCode = dataColValue;
                                }
                                break;
                            case "startdate":
                                {
                                    if (!m_Validator.IsValidDate(colName, dataColValue))
                                        retVal = false;
                                    else
                                        RateStartDate = dataColValue;

                                }
                                break;
                            case "enddate":
                                {
                                    if (!m_Validator.IsValidDate(colName, dataColValue))
                                        retVal = false;
                                    else
                                        RateEndDate = dataColValue;
                                }
                                break;
                            case "rate":
                            case "salary":
                                {
                                    if (!m_Validator.IsNumber(colName, dataColValue))
                                        retVal = false;

                                }
                                break;
                            case "rateper":
                                {
                                    if (!m_Validator.RatePer(dataColValue))
                                        retVal = false;

                                }
                                break;
                        }

                        // Stops at the first failure in a pivot row, before this column changes
                        // any rate. Values written by earlier pivot columns of the same row remain
                        // in the queue.
                        if (!retVal)
                            return retVal;

                        // we need to assign a default so the ERate entity is created
                        String ratecode = mapping.EntityCode;
                        // An invalid entity code returns false directly, so passIDs is not set on
                        // this path.
                        if (!m_Validator.RateCode(ratecode, this.CompanyRateCodes))
                        {
                            return false;
                        }

                        // Reuses a rate already queued for this company, employee and code.
                        // Several pivot columns, or several rows, therefore fill the same rate,
                        // and a new one is queued only the first time a code is seen.
                        ERate rate = RatesToImport.Where<ERate>(t => t.Co.EqualsIgnoreCase(employee.Co)
                        && t.Id.EqualsIgnoreCase(employee.Id) && t.RateCode.EqualsIgnoreCase(ratecode)).FirstOrDefault();

                        if (rate == null)
                        {
                            rate = ERate.CreateEntity(true);
                            rate.Co = employee.Co;
                            rate.Id = employee.Id;
                            rate.RateCode = ratecode;

                            RatesToImport.Add(rate);
                        }

                        // The value is written to the field that EntityField names.
                        rate.SetProperty(mapping.EntityField, dataColValue);
                    }
                }

            }
            else
            {
                retVal = false;
            }

            if (!retVal)
            {
                if (employee != null)
                    passIDs = String.Format("for employee {0} in company {1} at", employee.Id, employee.Co);

                return retVal;
            }

            // Pivot rows were already queued column by column, so nothing more is needed here.
            if (RateOverride)
                return retVal;
            else
            {
                // we need to assign a default so the ERate entity is created
                ERate rate = ERate.CreateEntity(true);
                // The company comes from the import's Company, while the employee ID comes from
                // the row's lookup and the code from the ratecode column.
                rate.Co = this.Company.Co;
                rate.Id = employee.Id;
                rate.RateCode = RateCode;

                Boolean isRateValueOkay = true;
                Int32 index = 0;

                foreach (String dataColValue in RowData)
                {
                    String colName = FileImportSched.Columns[index];

                    SFileImportColumnMappingDetail mapping = FileImportSched.ColumnMappings
                       .Where<SFileImportColumnMappingDetail>(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();

                    Boolean colNotUsed = false;
                    if (mapping != null && mapping.IsExistingEntity && mapping.ColumnType.DoNotImport.ToBool())
                        colNotUsed = true;

                    index++;

                    if (colName.EqualsIgnoreCase("*SKIP*") || colNotUsed)
                        continue;

                    // The rate code, the identity columns used for the lookup (id, ssn, clock,
                    // guidfield) and Union are not copied onto the rate.
                    if (colName.EqualsIgnoreCase(ERate.DBFieldName.RateCode.ToString()))
                    {
                        continue;
                    }
                    else if (colName.EqualsIgnoreCase(ERate.DBFieldName.Id.ToString()) ||
                            colName.EqualsIgnoreCase("ssn") ||
                            colName.EqualsIgnoreCase("clock") ||
                            colName.EqualsIgnoreCase("guidfield"))
                    {
                        continue;
                    }
                    else if (colName.EqualsIgnoreCase(ERate.DBFieldName.Union.ToString())) {
                        continue;
                    }

                    // Every other column is set by its name. A failed assignment logs the column
                    // and value and keeps this rate out of the queue, yet the method still returns
                    // true.
                    try
                    {
                        ERate.SetProperty(rate, colName, dataColValue);
                    }
                    catch (Exception e)
                    {
                        AddError(String.Format("Error setting {0} field '{1}' value to '{2}': {3}.", FileImportSched.LoggingDescription, colName, dataColValue, e.Message));

                        isRateValueOkay = false;
                    }
                }

                if (isRateValueOkay)
                {
                    RatesToImport.Add(rate);
                }
            }
            return retVal;

        }

        /// <summary>
        /// Saves each queued rate after defaulting a blank or pre-1900 start to today and a blank
        /// end to 12/31/2100. A stored rate is looked up by company, employee, start date and code.
        /// Equal amounts are skipped; different amounts over the same range update the stored rate;
        /// a different range ends the stored rate and adds the queued one; no match adds the queued
        /// one.
        /// </summary>
        private Boolean ERateImport()
        {
            Boolean result = true;

            foreach (ERate t in RatesToImport)
            {
                EInfo employee = EInfo.GetEmployee(t.Co, t.Id);

                // currentCompany is set from each queued rate before that rate is processed.
                FileImportSched.currentCompany = t.Co;
                CInfo company = CInfo.GetByPrimaryKey(t.Co);

                if (String.IsNullOrEmpty(t.StartDate) || t.StartDate.ToDate() <= new DateTime(1900, 1, 1))
                    t.StartDate = DateTime.Now.ToShortDateString();
                if (String.IsNullOrEmpty(t.EndDate))
                    t.EndDate = new DateTime(2100, 12, 31).ToShortDateString();

                ERate existingEntity = null;
                // The lookup uses the import's company and the defaulted start date, and takes the
                // first result.
                existingEntity = ERate.GetList(this.Company.Co, t.Id, t.StartDate.ToShortDateString(), t.RateCode).FirstOrDefault();

                Boolean addNew = false;

                if (existingEntity != null && existingEntity.IsExistingEntity)
                {
                    // A queued rate with neither a rate nor a salary changes nothing. Amounts are
                    // compared as decimals, so "10" and "10.00" count as equal and are skipped.
                    if ((String.IsNullOrEmpty(t.Rate) && String.IsNullOrEmpty(t.Salary)) ||
                        (existingEntity.Rate.ToDecimal() == t.Rate.ToDecimal() && existingEntity.Salary.ToDecimal() == t.Salary.ToDecimal())
                    )
                    {
                        //if existing rate and to be imported rate are the same, no action
                        continue;
                    }
                    else
                    {
                        // When the amounts differ but the date range is the same, the existing
                        // rate is updated in place instead of adding a new one.
                        if (existingEntity.StartDate.ToDate() != t.StartDate.ToDate() || existingEntity.EndDate.ToDate() != t.EndDate.ToDate())
                        {
                            //if existing rates and to be imported rates have a different date range, end date the existing rate in date range and add the new rate
                            if (ERateEndDateExisting(existingEntity, t))
                                addNew = true;
                            else result = false;
                        }
                        else
                        {
                            // Same range with new amounts: only Rate and Salary change. Example:
                            // stored 10.00 from 1/1 to 12/31/2100 with a queued 12.00 over the
                            // same range becomes 12.00 in place.
                            existingEntity.Rate = t.Rate;
                            existingEntity.Salary = t.Salary;
                            if (existingEntity.Save())
                            {
                                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Change, existingEntity.Co, existingEntity.Id, FileImportSched.LoggingDescription, existingEntity.RateCode, "Rate/Salary", String.Format("{0}/{1}", existingEntity.Rate, existingEntity.Salary), existingEntity.StartDate)
                                    );
                            }
                            else
                            {
                                AddError(SFileImportLogItem.ItemAction.Change, existingEntity.Id, existingEntity.Co, existingEntity.RateCode, existingEntity.Errors, String.Empty);
                                result = false;
                            }
                        }
                    }
                }
                else
                {
                    addNew = true;
                }

                // A new rate is added only when addNew is set. If ending the stored rate fails,
                // the result is false and the queued rate is not added.
                if (addNew && !ERateAddNew(t))
                    result = false;

            }

            return result;
        }
    }
}
