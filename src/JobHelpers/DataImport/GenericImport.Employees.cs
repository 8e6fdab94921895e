/*
 * Imports employee records from a file: for each incoming employee it either skips one that
 * already exists or creates a new one, along with its direct deposits, disability and veteran
 * status, emergency contacts and taxes. A new employee is written inside one transaction. Its
 * child records and taxes go through the SavePending* helpers, which take a copy of each child
 * object made by reflection. An update path compares existing values to incoming values column by
 * column and saves the child records directly. Each step in both transactional paths runs only if
 * every earlier step succeeded, so the first failure skips the rest and rolls back the whole
 * employee.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace SelleNex.JobProcessors.JobHelpers.DataImport;

using System;
using System.Data;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using Microsoft.VisualBasic;

using System.Transactions;
using System.Reflection;
using System.Linq;

public partial class GenericImport : DataImportFileBase
{
    #region EInfo Logic
    /// <summary>
    /// EInfo is the employee, we need a logic thing to handle imports.
    ///
    /// Does the employee exist?
    ///     For some employees, pass in the employee number
    ///
    /// Things need to be added in specific order for data validation
    ///
    /// Things to add
    ///     Direct Deposits
    ///         Pay 1
    ///         Pay 2
    ///
    ///     Emergency Contacts
    ///         Emergency Contact 1
    ///         Emergency Contact 2
    ///
    ///     E-Taxes
    ///         PSD
    ///         Fed
    ///         State
    ///         Unemployment
    ///
    ///     Veteran Status
    ///
    /// </summary>
    private bool EInfoImport()
    {
        // Success is tracked across all employees, so one failed add does not stop the loop. The
        // remaining employees are still processed and the method returns false at the end.
        var success = true;
        int cnt = 0;

        foreach (var ee in EmployeesToImport)
        {
            cnt++;

            EInfo existingEE = null;

            // The current company is set on the shared schedule before anything is looked up or
            // created for this employee, so later helpers see the right company.
            FileImportSched.currentCompany = ee.Co;

            var company = CInfo.GetByPrimaryKey(ee.Co);

            // Employee ID provided.  Is it an existing employee or do we need to create one?
            if (!string.IsNullOrWhiteSpace(ee.Id))
            {
                // The lookup uses both company and employee ID, so the same ID in two companies
                // refers to two different employees.
                existingEE = EInfo.GetEmployee(ee.Co, ee.Id);

                // The property pattern is false for a null result as well as for a non-existing
                // entity, so either case falls through to creating the employee.
                if (existingEE is
                    {
                        IsExistingEntity: true
                    })
                {
                    // Employee exists, updates are not supported
                    AddInfoMsg(string.Format("Skipping demographics for employee {0} in company {1}, Updates currently not supported.", ee.Id, ee.Co));
                }
                else
                {
                    // Employee ID was provided, but does not exist.  Lets create a new employee.
                    if (!EInfoAddNew(ee))
                    {
                        success = false;
                    }
                }
            }
            else
            {
                // Employee ID was not provided.  Lets just create a new employee
                ee.Id = EInfo.GetNewEmployeeID(ee.Co);
                // The generated ID is written back onto the import record before EInfoAddNew runs,
                // so the reflection copy there carries it into the new entity.
                if (!EInfoAddNew(ee))
                {
                    success = false;
                }
            }
        }

        // Employees that are skipped because they already exist do not count as failures; only a
        // failed create makes this false.
        return success;
    }

    /// <summary>
    /// Decides whether a column's value really changed. It starts from true, and each rule below
    /// can clear it. The rules run one after another, so a later rule can override an earlier one.
    /// For example, old "5" and new "abc" match none of the clearing rules (one is numeric, the
    /// other plain text), so the result stays true.
    /// </summary>
    private bool DataIsUpdated(string colName, string oldVal, string newVal)
    {
        var updated = true;

        // If both values are blank, we can skip.
        if (string.IsNullOrWhiteSpace(oldVal) && string.IsNullOrWhiteSpace(newVal))
        {
            updated = false;
        }
        else
        {
            // Despite their names, the new* flags describe oldVal and the upd* flags describe
            // newVal. Both use the loose Visual Basic parsers.
            var newIsNumeric = Information.IsNumeric(oldVal);
            var updIsNumeric = Information.IsNumeric(newVal);

            // Check to see if the numbers are equal, if they are we can skip
            if (newIsNumeric && updIsNumeric && oldVal.ToDouble() == newVal.ToDouble())
            {
                // Numeric values are compared as doubles, so "1.50" and "1.5" both become 1.5 and
                // are treated as unchanged.
                updated = false;
            }

            var newIsDate = Information.IsDate(oldVal);
            var updIsDate = Information.IsDate(newVal);

            // Check to see if the dates are equal, if they are we can skip
            if (newIsDate && updIsDate && oldVal == newVal)
            {
                // Dates are compared by their raw text, not their parsed value. The same date
                // written in two formats is therefore reported as updated.
                updated = false;
            }

            var nonNumAndNonDate = false;

            if (!newIsNumeric && !newIsDate)
            {
                nonNumAndNonDate = true;
            }

            var updNonNumAndNonDate = false;

            if (!updIsNumeric && !updIsDate)
            {
                updNonNumAndNonDate = true;
            }

            // Only when both sides are plain text (neither numeric nor a date) do the text rules
            // below apply.
            if (nonNumAndNonDate && updNonNumAndNonDate)
            {                
                if (oldVal.EqualsIgnoreCase("true") || oldVal.EqualsIgnoreCase("false"))
                {
                    if (string.IsNullOrWhiteSpace(newVal))
                    {
                        // A stored boolean with a blank incoming value counts as unchanged. For
                        // example, old "False" and new "" gives false, so a blank column does not
                        // reset the flag.
                        updated = false;
                    }
                }

                // A null old value counts as an update here, since the new value has text.
                if (oldVal is null)
                {
                    updated = true;
                }
                else if (oldVal.EqualsIgnoreCase(newVal))
                {
                    // Text is compared without regard to case, so "Smith" against "SMITH" is
                    // unchanged.
                    updated = false;
                }
            }
        }

        if (updated)
        {            
            // Only columns that count as changed are written to the debug log, with both values.
            AddDebugMsg(string.Format("{0} Values old '{1}', new '{2}'", colName, oldVal, newVal));
        }
        
        return updated;
    }

    /// <summary>
    /// This is the intelligent method of importing.  It will only update records that differ.
    /// </summary>
    private bool EInfoUpdateExisting(EInfo existingEE, EInfo updateEE)
    {
        // changes records whether any property was assigned. It decides whether existingEE is
        // saved at all.
        var success = true;
        var changes = false;

        // Employee already exists.  Update the employee record with the information that came in.
        foreach (var colName in FileImportSched.Columns)
        {
            // The column mapping is matched without regard to case. FirstOrDefault may return
            // null, which the pattern on the next check handles.
            var definedCols = FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();

            var doNotImport = false;

            // DoNotImport is honoured only when a mapping exists. A column with no mapping is
            // always imported.
            if (definedCols is { IsExistingEntity: true } && definedCols.ColumnType.DoNotImport.ToBool())
            {
                doNotImport = true;
            }
            
            // co and id are the employee's key and are never overwritten. *SKIP* marks a file
            // column that has no target.
            if (!colName.EqualsIgnoreCase("*SKIP*") && !doNotImport && !colName.EqualsIgnoreCase("co") && !colName.EqualsIgnoreCase("id"))
            {
                // Both values are read as strings through reflection, so DataIsUpdated compares
                // text forms, not typed values.
                var oldVal = EntityBaseClass.GetProperty(existingEE, colName, false);
                var updVal = EntityBaseClass.GetProperty(updateEE, colName, false);

                bool updated = true;

                updated = DataIsUpdated(colName, oldVal, updVal);

                if (updated)
                {
                    try
                    {
                        // changes is set before the assignment. A failed assignment still counts
                        // as a change and still triggers the save.
                        changes = true;
                        EntityBaseClass.SetProperty(existingEE, colName, updVal, false);
                    }
                    catch (Exception ex)
                    {
                        var msg = ex.Message;

                        // Read-only properties throw this message. It is ignored so that
                        // non-settable columns do not fail the import. Any other error marks
                        // failure, but the remaining columns are still processed.
                        if (!msg.EqualsIgnoreCase("Property set method not found."))
                        {
                            AddError(SFileImportLogItem.ItemAction.UpdateSuccess, existingEE.Id, existingEE.Co, string.Empty, new List<string> { ex.Message }, string.Empty);
                            success = false;
                        }
                    }
                }
            }
        }

        // RequiresNew opens a fresh transaction with a timeout of 2 hours, 1 minute, 1 second. The
        // saves below enlist in it, and nothing is committed unless Complete is reached.
        try
        {
            using TransactionScope ts = new(TransactionScopeOption.RequiresNew, new TimeSpan(2, 1, 1));
            // Save demographic changes
            if (changes && existingEE.Save())
            {
                // Because of the short-circuit, Save runs only when at least one column changed.
                // With no changes and no errors, the unchanged message is logged instead.
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.UpdateSuccess, existingEE.Co, existingEE.Id, FileImportSched.LoggingDescription, "employee", "", "", DateTime.Today.ToShortDateString()));
            }
            else if (existingEE.Errors.Count == 0)
            {
                AddInfoMsg(string.Format("Skipping demographics for employee {0} in company {1}, unchanged.", existingEE.Id, existingEE.Co));
            }
            else
            {
                AddError(SFileImportLogItem.ItemAction.UpdateSuccess, existingEE.Id, existingEE.Co, "", existingEE.Errors);
                success = false;
            }

            // Exit out if there was a problem
            if (!success)
            {
                // Leaving without Complete rolls back the demographic save. This includes the case
                // where the save succeeded but a column error earlier had already cleared success.
                ts.Dispose();
                return success;
            }

            // Tax records on this path take the company's current check date as their effective
            // date. EInfoAddNew derives its effective date from the hire date instead.
            var effectiveDate = Company.CurrentCheckDate;

            // A direct deposit is saved only when both account and transit are present. A partial
            // record is silently ignored.
            if (updateEE.PrimaryDirectDeposit is not null && !string.IsNullOrEmpty(updateEE.PrimaryDirectDeposit.Account) && !string.IsNullOrEmpty(updateEE.PrimaryDirectDeposit.Transit))
            {
                if (!SaveDirDep(updateEE.PrimaryDirectDeposit, updateEE.LastName, updateEE.FirstName, "Primary"))
                {
                    success = false;
                }
            }

            // From here on, every step is gated on success, so the first failing save skips all
            // later steps. Their order matches the sequence listed in the class summary.
            if (success && updateEE.SecondaryDirectDeposit is not null && !string.IsNullOrEmpty(updateEE.SecondaryDirectDeposit.Account) && !string.IsNullOrEmpty(updateEE.SecondaryDirectDeposit.Transit))
            {
                if (!SaveDirDep(updateEE.SecondaryDirectDeposit, updateEE.LastName, updateEE.FirstName, "Secondary"))
                {
                    success = false;
                }
            }

            if (success && updateEE.DisabilityStatus is not null)
            {
                if (!SaveDisabilityStatus(updateEE.DisabilityStatus))
                {
                    success = false;
                }
            }

            if (success && updateEE.PrimaryEmergencyContact is not null && !string.IsNullOrEmpty(updateEE.PrimaryEmergencyContact.Name))
            {
                if (!SaveEmergencyContact(updateEE.PrimaryEmergencyContact))
                {
                    success = false;
                }
            }

            if (success && updateEE.SecondaryEmergencyContact is not null && !string.IsNullOrEmpty(updateEE.SecondaryEmergencyContact.Name))
            {
                if (!SaveEmergencyContact(updateEE.SecondaryEmergencyContact))
                {
                    success = false;
                }
            }

            if (success && !string.IsNullOrEmpty(updateEE.FederalTaxCode))
            {
                // The federal call passes zero for the third exemption and for tax credits. The
                // state call below passes the employee's own values for both.
                if (!SaveTax(updateEE.Co, updateEE.Id, updateEE.FederalTaxCode, updateEE.FederalFilingStatus, updateEE.FederalExemptions, updateEE.FederalExemptions2, decimal.Zero, decimal.Zero, updateEE.FederalOtherIncomeAmount, updateEE.FederalOtherDeductionsAmount, updateEE.FederalOverrideTaxCalc, updateEE.FederalAdditionalAmount, updateEE.FederalAdditionalPercentage, effectiveDate))
                {
                    success = false;
                }

                if (success)
                {
                    // Related taxes are saved only after their main tax has saved successfully.
                    if (!SaveRelatedTaxes(updateEE.Co, updateEE.Id, updateEE.FederalTaxCode, updateEE.FederalFilingStatus, updateEE.FederalExemptions, updateEE.FederalExemptions2, decimal.Zero, STaxCodes.TaxTypes.Federal.ToString(), effectiveDate))
                    {
                        success = false;
                    }
                }
            }

            if (success && !string.IsNullOrEmpty(updateEE.SITWTaxCode))
            {
                if (!SaveTax(updateEE.Co, updateEE.Id, updateEE.SITWTaxCode, updateEE.SITWFilingStatus, updateEE.SITWExemptions, updateEE.SITWExemptions2, updateEE.SITWExemptions3, updateEE.SITWTaxCredits, updateEE.SITWOtherIncomeAmount, updateEE.SITWOtherDeductionsAmount, updateEE.SITWOverrideTaxCalc, updateEE.SITWAdditionalAmount, updateEE.SITWAdditionalPercentage, effectiveDate))
                {
                    success = false;
                }

                if (success)
                {
                    if (!SaveRelatedTaxes(updateEE.Co, updateEE.Id, updateEE.SITWTaxCode, updateEE.SITWFilingStatus, updateEE.SITWExemptions, updateEE.SITWExemptions2, updateEE.SITWExemptions3, STaxCodes.TaxTypes.SIT.ToString(), effectiveDate))
                    {
                        success = false;
                    }
                }
            }

            if (success && updateEE.LocalTax1 is not null && !string.IsNullOrEmpty(updateEE.LocalTax1.Tcode))
            {
                if (!SaveLocalTax(updateEE.Co, updateEE.Id, updateEE.LocalTax1, effectiveDate))
                {
                    success = false;
                }
            }

            if (success && updateEE.LocalTax2 is not null && !string.IsNullOrEmpty(updateEE.LocalTax2.Tcode))
            {
                if (!SaveLocalTax(updateEE.Co, updateEE.Id, updateEE.LocalTax2, effectiveDate))
                {
                    success = false;
                }
            }

            if (success && !string.IsNullOrEmpty(updateEE.EmployeePSDCode) && !string.IsNullOrEmpty(updateEE.EmployerPSDCode))
            {
                // PSD is stored as one local tax record. The employer code is its Tcode, and both
                // codes are linked as related taxes. Both codes must be present for it to be
                // created.
                var lt = ETax.CreateEntity(true);
                lt.Co = updateEE.Co;
                lt.Id = updateEE.Id;
                lt.Tcode = updateEE.EmployerPSDCode;
                lt.RelatedEETax = updateEE.EmployeePSDCode;
                lt.RelatedERTax = updateEE.EmployerPSDCode;
                lt.FilingStatus = "N/A";

                if (!SaveLocalTax(updateEE.Co, updateEE.Id, lt, effectiveDate))
                {
                    success = false;
                }
            }

            if (success && !string.IsNullOrEmpty(updateEE.UnemploymentState))
            {
                // Unemployment uses the SaveRelatedTaxes overload that takes only the state code
                // and tax type. On failure it also logs existingEE's errors under the
                // UnemploymentState field.
                if (!SaveRelatedTaxes(updateEE.Co, updateEE.Id, updateEE.UnemploymentState, STaxCodes.TaxTypes.Unemployment.ToString(), effectiveDate))
                {
                    AddError(SFileImportLogItem.ItemAction.UpdateSuccess, existingEE.Id, existingEE.Co, "UnemploymentState", existingEE.Errors);
                    success = false;
                }
            }

            if (success && updateEE.VeteranStatus is not null)
            {
                if (!SaveVeteranStatus(updateEE.VeteranStatus))
                {
                    success = false;
                }
            }

            if (success)
            {
                // Complete commits every record saved above, including the demographic save.
                // Disposing without it rolls all of them back together.
                ts.Complete();
            }
            else
            {
                ts.Dispose();
            }
        }
        catch (TransactionAbortedException ex)
        {
            // These exceptions are logged as import errors, and the method returns whatever
            // success held at that point.
            AddError(string.Format("Error importing employee data: {0}", ex.Message));
        }
        catch (ApplicationException ex)
        {
            AddError(string.Format("Error importing employee data: {0}", ex.Message));
        }

        return success;
    }

    private bool EInfoAddNew(EInfo newEE)
    {
        var success = true;
        // The company comes from the job's Company, not from the import record, so a Co value in
        // the file is overwritten.
        newEE.Co = Company.Co;
        DateTime effectiveDate;

        // Set default/assumed values
        foreach (var fld in CompanyNewHireWizPrefFields)
        {
            // Defaults from the new-hire preference fields fill only blank properties, so values
            // supplied in the file take priority.
            if (!string.IsNullOrEmpty(fld.DefaultValue))
            {
                if (string.IsNullOrEmpty(EntityBaseClass.GetProperty(newEE, fld.FieldName, false)))
                {
                    newEE.SetProperty(fld.FieldName, fld.DefaultValue);
                }
            }
        }

        // Set hire date - use current date if no hire date was provided, or if the date is invalid
        if (string.IsNullOrEmpty(newEE.HireDate) || newEE.HireDate.ToDate() <= new DateTime(1900, 1, 1))
        {
            // A missing hire date, or one on or before the 1900 cutoff, uses the current time as
            // the effective date for the pending taxes.
            effectiveDate = DateTime.Now;
        }
        else
        {
            effectiveDate = newEE.HireDate.ToDate();
        }

        if (string.IsNullOrEmpty(newEE.HireDate) || newEE.HireDate.ToDate() <= new DateTime(1900, 1, 1))
        {
            // The same condition sets the stored hire date to the company's current check date.
            // With a blank hire date, the taxes are effective now while the employee is hired on
            // the check date.
            newEE.HireDate = Company.CurrentCheckDate.ToShortDateString();
        }

        // Values are copied onto a freshly created entity instead of saving the import record
        // itself, so the saved employee starts from a new entity's state.
        var newEInfoEntity = EInfo.CreateEntity(true);

        foreach (PropertyInfo pi in newEInfoEntity.GetType().GetProperties())
        {
            try //If can't add a specific property, add what is added to the entity so far, and log the error on the current property
            {
                // These three properties are never copied, so the new entity keeps its own values
                // for them.
                if (pi.Name.EqualsIgnoreCase("currententitystate"))
                {
                    continue;
                }

                if (pi.Name.EqualsIgnoreCase("einfo"))
                {
                    continue;
                }

                if (pi.Name.EqualsIgnoreCase("isemployeeconverted"))
                {
                    continue;
                }

                EntityBaseClass.SetProperty(newEInfoEntity, pi.Name, EntityBaseClass.GetProperty(newEE, pi.Name, false), false);
            }
            catch (Exception ex)
            {
                var msg = ex.Message;

                // Non-settable properties are ignored. Any other copy error is logged and clears
                // success, but copying continues. The save below still runs, and is then rolled
                // back because success is false.
                if (!msg.EqualsIgnoreCase("Property set method not found."))
                {
                    AddError(string.Format("Error importing employee data: {0}", ex.Message));
                    success = false;
                }
            }
        }
        
        {
            try
            {
                using TransactionScope ts = new(TransactionScopeOption.RequiresNew, new TimeSpan(2, 1, 1));
                // The employee save is the first write in the transaction. Every child record
                // below depends on it.
                if (newEInfoEntity.Save())
                {
                    AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.CreateNewSuccess, newEInfoEntity.Co, newEInfoEntity.Id, FileImportSched.LoggingDescription, "employee", "", "", DateTime.Today.ToShortDateString()));
                }
                else
                {
                    AddError(SFileImportLogItem.ItemAction.CreateNewSuccess, newEInfoEntity.Id, newEInfoEntity.Co, "", newEInfoEntity.Errors);
                    success = false;
                }

                // Exit out if there was a problem
                if (!success)
                {
                    // Returning without Complete rolls back the employee save when it failed, or
                    // when an earlier property copy cleared success.
                    ts.Dispose();
                    return success;
                }

                // Taxes are saved pending, they will be processed by pg25
                if (newEE.PrimaryDirectDeposit is not null && !string.IsNullOrEmpty(newEE.PrimaryDirectDeposit.Account) && !string.IsNullOrEmpty(newEE.PrimaryDirectDeposit.Transit))
                {
                    // Child records are copied property by property onto a fresh entity. Every
                    // copy error is swallowed, so properties that cannot be read or set are simply
                    // skipped.
                    var de = EDirDep.CreateEntity(true);

                    // Copy the properties over that we are concerned with
                    foreach (PropertyInfo pi in de.GetType().GetProperties())
                    {
                        if (pi.Name.EqualsIgnoreCase("currententitystate"))
                        {
                            continue;
                        }

                        try
                        {
                            de.SetProperty(pi.Name, newEE.PrimaryDirectDeposit.GetProperty(pi.Name));
                        }
                        catch { }
                    }

                    // Needed to associate with the employee
                    de.Id = newEInfoEntity.Id;

                    // Direct deposits here go through the pending save rather than SaveDirDep,
                    // which the update path uses.
                    if (!SavePendingDirDep(de, newEInfoEntity.LastName, newEInfoEntity.FirstName, "Primary"))
                    {
                        success = false;
                    }
                }

                if (success && newEE.SecondaryDirectDeposit is not null && !string.IsNullOrEmpty(newEE.SecondaryDirectDeposit.Account) && !string.IsNullOrEmpty(newEE.SecondaryDirectDeposit.Transit))
                {
                    var de = EDirDep.CreateEntity(true);

                    // Copy the properties over that we are concerned with
                    foreach (PropertyInfo pi in de.GetType().GetProperties())
                    {
                        if (pi.Name.EqualsIgnoreCase("currententitystate"))
                        {
                            continue;
                        }

                        // Needed for new employees
                        try
                        {
                            de.SetProperty(pi.Name, newEE.SecondaryDirectDeposit.GetProperty(pi.Name));
                        }
                        catch { }
                    }

                    // Needed to associate with the employee
                    de.Id = newEInfoEntity.Id;

                    if (!SavePendingDirDep(de, newEInfoEntity.LastName, newEInfoEntity.FirstName, "Secondary"))
                    {
                        success = false;
                    }
                }

                if (success && newEE.DisabilityStatus is not null)
                {
                    var newDS = EDisability.CreateEntity(true);

                    // Copy the properties over that we are concerned with
                    foreach (PropertyInfo pi in newDS.GetType().GetProperties())
                    {
                        if (pi.Name.EqualsIgnoreCase("currententitystate"))
                        {
                            continue;
                        }

                        // Needed for new employees
                        try
                        {
                            newDS.SetProperty(pi.Name, newEE.DisabilityStatus.GetProperty(pi.Name));
                        }
                        catch { }
                    }

                    // Needed to associate with the employee
                    newDS.ID = newEInfoEntity.Id;

                    if (!SavePendingDisabilityStatus(newDS))
                    {
                        success = false;
                    }
                }

                if (success && newEE.PrimaryEmergencyContact is not null && !string.IsNullOrEmpty(newEE.PrimaryEmergencyContact.Name))
                {
                    var newEmerg1 = EEmerg.CreateEntity(true);

                    // Copy the properties over that we are concerned with
                    foreach (PropertyInfo pi in newEmerg1.GetType().GetProperties())
                    {
                        if (pi.Name.EqualsIgnoreCase("currententitystate"))
                        {
                            continue;
                        }

                        // Needed for new employees
                        try
                        {
                            newEmerg1.SetProperty(pi.Name, newEE.PrimaryEmergencyContact.GetProperty(pi.Name));
                        }
                        catch { }
                    }

                    // Needed to associate with the employee
                    newEmerg1.Id = newEInfoEntity.Id;

                    if (!SavePendingEmergencyContact(newEmerg1))
                    {
                        success = false;
                    }
                }

                if (success && newEE.SecondaryEmergencyContact is not null && !string.IsNullOrEmpty(newEE.SecondaryEmergencyContact.Name))
                {
                    var newEmerg2 = EEmerg.CreateEntity(true);

                    // Copy the properties over that we are concerned with
                    foreach (PropertyInfo pi in newEmerg2.GetType().GetProperties())
                    {
                        if (pi.Name.EqualsIgnoreCase("currententitystate"))
                        {
                            continue;
                        }

                        // Needed for new employees
                        try
                        {
                            newEmerg2.SetProperty(pi.Name, newEE.SecondaryEmergencyContact.GetProperty(pi.Name));
                        }
                        catch { }
                    }

                    // Needed to associate with the employee
                    newEmerg2.Id = newEInfoEntity.Id;

                    if (!SavePendingEmergencyContact(newEmerg2))
                    {
                        success = false;
                    }
                }

                // Taxes are saved pending, they will be processed by pg25
                if (success && !string.IsNullOrEmpty(newEE.FederalTaxCode))
                {
                    // The pending tax takes its values from the import record. SaveRelatedTaxes
                    // below reads them from the new entity, which holds copies made by the
                    // reflection loop.
                    if (!SavePendingTax(newEInfoEntity.Co, newEInfoEntity.Id, newEE.FederalTaxCode, newEE.FederalFilingStatus, newEE.FederalExemptions, newEE.FederalExemptions2, decimal.Zero, decimal.Zero, newEE.FederalOtherIncomeAmount, newEE.FederalOtherDeductionsAmount, newEE.FederalOverrideTaxCalc, newEE.FederalAdditionalAmount, newEE.FederalAdditionalPercentage, effectiveDate))
                    {
                        success = false;
                    }

                    if (success)
                    {
                        if (!SaveRelatedTaxes(newEInfoEntity.Co, newEInfoEntity.Id, newEInfoEntity.FederalTaxCode, newEInfoEntity.FederalFilingStatus, newEInfoEntity.FederalExemptions, newEInfoEntity.FederalExemptions2, decimal.Zero, STaxCodes.TaxTypes.Federal.ToString(), effectiveDate))
                        {
                            success = false;
                        }
                    }
                }

                // Taxes are saved pending, they will be processed by pg25
                if (success && !string.IsNullOrEmpty(newEE.SITWTaxCode))
                {
                    if (!SavePendingTax(newEInfoEntity.Co, newEInfoEntity.Id, newEE.SITWTaxCode, newEE.SITWFilingStatus, newEE.SITWExemptions, newEE.SITWExemptions2, newEE.SITWExemptions3, newEE.SITWTaxCredits, newEE.SITWOtherIncomeAmount, newEE.SITWOtherDeductionsAmount, newEE.SITWOverrideTaxCalc, newEE.SITWAdditionalAmount, newEE.SITWAdditionalPercentage, effectiveDate))
                    {
                        success = false;
                    }

                    if (success)
                    {
                        if (!SaveRelatedTaxes(newEInfoEntity.Co, newEInfoEntity.Id, newEInfoEntity.SITWTaxCode, newEInfoEntity.SITWFilingStatus, newEInfoEntity.SITWExemptions, newEInfoEntity.SITWExemptions2, newEInfoEntity.SITWExemptions3, STaxCodes.TaxTypes.SIT.ToString(), effectiveDate))
                        {
                            success = false;
                        }
                    }
                }

                if (success && newEE.LocalTax1 is not null && !string.IsNullOrEmpty(newEE.LocalTax1.Tcode))
                {
                    var newLocal1 = ETax.CreateEntity(true);

                    // Copy the properties over that we are concerned with
                    foreach (PropertyInfo pi in newLocal1.GetType().GetProperties())
                    {
                        if (pi.Name.EqualsIgnoreCase("currententitystate"))
                        {
                            continue;
                        }

                        // Needed for new employees
                        try
                        {
                            newLocal1.SetProperty(pi.Name, newEE.LocalTax1.GetProperty(pi.Name));
                        }
                        catch { }
                    }

                    // Needed to associate with the employee
                    newLocal1.Id = newEInfoEntity.Id;

                    if (!SavePendingLocalTax(newEInfoEntity.Co, newEInfoEntity.Id, newLocal1, effectiveDate))
                    {
                        success = false;
                    }
                }

                if (success && newEE.LocalTax2 is not null && !string.IsNullOrEmpty(newEE.LocalTax2.Tcode))
                {
                    var newLocal2 = ETax.CreateEntity(true);

                    // Copy the properties over that we are concerned with
                    foreach (PropertyInfo pi in newLocal2.GetType().GetProperties())
                    {
                        if (pi.Name.EqualsIgnoreCase("currententitystate"))
                        {
                            continue;
                        }

                        // Needed for new employees
                        try
                        {
                            newLocal2.SetProperty(pi.Name, newEE.LocalTax2.GetProperty(pi.Name));
                        }
                        catch { }
                    }

                    // Needed to associate with the employee
                    newLocal2.Id = newEInfoEntity.Id;

                    // Taxes are saved pending, they will be processed by pg25
                    if (!SavePendingLocalTax(newEInfoEntity.Co, newEInfoEntity.Id, newLocal2, effectiveDate))
                    {
                        success = false;
                    }
                }

                if (success && !string.IsNullOrEmpty(newEE.EmployeePSDCode) && !string.IsNullOrEmpty(newEE.EmployerPSDCode))
                {
                    var psd = ETax.CreateEntity(true);
                    psd.Co = newEInfoEntity.Co;
                    psd.Id = newEInfoEntity.Id;
                    psd.Tcode = newEE.EmployerPSDCode;
                    psd.RelatedEETax = newEE.EmployeePSDCode;
                    psd.RelatedERTax = newEE.EmployerPSDCode;
                    psd.FilingStatus = "N/A";

                    // Taxes are saved pending, they will be processed by pg25
                    if (!SavePendingLocalTax(newEInfoEntity.Co, newEInfoEntity.Id, psd, effectiveDate))
                    {
                        success = false;
                    }
                }

                if (success && !string.IsNullOrEmpty(newEE.UnemploymentState))
                {
                    // Unemployment is not saved as pending. It goes directly through
                    // SaveRelatedTaxes, as on the update path.
                    if (!SaveRelatedTaxes(newEInfoEntity.Co, newEInfoEntity.Id, newEE.UnemploymentState, STaxCodes.TaxTypes.Unemployment.ToString(), effectiveDate))
                    {
                        success = false;
                    }
                }

                if (success && newEE.VeteranStatus is not null)
                {
                    var newVS = EVeteranStatus.CreateEntity(true);

                    // Copy the properties over that we are concerned with
                    foreach (PropertyInfo pi in newVS.GetType().GetProperties())
                    {
                        if (pi.Name.EqualsIgnoreCase("currententitystate"))
                        {
                            continue;
                        }

                        // Needed for new employees
                        try
                        {
                            newVS.SetProperty(pi.Name, newEE.VeteranStatus.GetProperty(pi.Name));
                        }
                        catch { }
                    }

                    // Needed to associate with the employee
                    newVS.Id = newEInfoEntity.Id;

                    if (!SavePendingVeteranStatus(newVS))
                    {
                        success = false;
                    }
                }

                if (success)
                {
                    // Committing here makes the employee and all pending child records visible
                    // together.
                    ts.Complete();
                }
                else
                {
                    ts.Dispose();
                }
            }
            catch (TransactionAbortedException ex)
            {
                AddError(string.Format("Error importing employee data: {0}", ex.Message));
            }
            catch (ApplicationException ex)
            {
                AddError(string.Format("Error importing employee data: {0}", ex.Message));
            }

            // Returns the combined result for this employee. EInfoImport folds it into its own
            // overall result.
            return success;
        }
    }

    #endregion EInfo Logic
}
