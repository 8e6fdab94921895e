/*
 * Upserts imported per-employee records (pending disability status, veteran status and emergency
 * contacts) and, before insurance plans are imported, trims existing insurance coverage for
 * employees who are not in the import. Each Save method looks up the stored row by company and
 * employee id. If it finds one, it copies the imported fields onto it and saves it; otherwise it
 * saves the imported object as a new row. The outcome is written to the import log through
 * AddInfoMsg or AddError and returned as a bool. EInsPreprocess reads InsurancePlansToImport and
 * m_PreprocessEndDate, which must be set before it runs. It appends to the member lists
 * m_IDsForImport and m_ItemCodesForImport, which nothing here clears.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.KYSSSQL;

namespace SelleNex.JobProcessors.JobHelpers.DataImport
{
    /// <summary>
    ///     Please always use caution and be sure to have SME approval if modifying or overriding any of these methods;
    ///     there's already a lot of data coming in and modifying imports opens the case that Client's data could be
    ///     overriden via a bug within the code, requiring attempted recovery via SQL backup.
    /// </summary>
    public partial class GenericImport : DataImportFileBase
    {
        /// <summary>
        /// Updates or inserts one disability status keyed by Co and ID. On update only
        /// DisabilityCode, DisclosureDate and Notes are overwritten; any other stored fields keep
        /// their database values. Returns true only when a Save succeeded.
        /// </summary>
        public bool SavePendingDisabilityStatus(EDisability NewEntity)
        {
            var dbEntity = EDisability.GetByPrimaryKey(NewEntity.Co, NewEntity.ID);

            // A lookup that returns null, or an object not flagged as existing, falls through to
            // the insert path below and saves NewEntity itself.
            if (dbEntity != null && dbEntity.IsExistingEntity)
            {
                dbEntity.DisabilityCode = NewEntity.DisabilityCode;
                dbEntity.DisclosureDate = NewEntity.DisclosureDate;
                dbEntity.Notes = NewEntity.Notes;

                try
                {
                    // When Save returns false, the messages collected in dbEntity.Errors are
                    // logged against the Update action and the method reports failure without
                    // throwing.
                    if (dbEntity.Save())
                    {
                        AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Update, dbEntity.Co, dbEntity.ID,
                                                          FileImportSched.LoggingDescription, "Disability Status (Pending)",
                                                          "Code", dbEntity.DisabilityCode, DateTime.Now.ToShortDateString()));
                        return true;
                    }

                    AddError(SFileImportLogItem.ItemAction.Update, dbEntity.ID, dbEntity.Co,
                             "Disability Status (Pending): " + dbEntity.DisabilityCode, dbEntity.Errors, "");
                    return false;
                }
                catch (Exception ex)
                {
                    // The exception text goes in at index 0 so it is the first entry in the logged
                    // error list, ahead of any validation messages already there. The entry is
                    // logged as ImportFaiure rather than Update.
                    dbEntity.Errors.Insert(0, "Error updating existing disability status. Error: " + ex.Message);
                    AddError(SFileImportLogItem.ItemAction.ImportFaiure, dbEntity.ID, dbEntity.Co,
                             "Disability Status (Pending): " + dbEntity.DisabilityCode, dbEntity.Errors, "");
                    return false;
                }
            }

            // The insert path has no try/catch, so an exception thrown by NewEntity.Save reaches
            // the caller instead of being logged here.
            if (NewEntity.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Add, NewEntity.Co, NewEntity.ID,
                                                  FileImportSched.LoggingDescription, "Disability Status (Pending)",
                                                  "Code", NewEntity.DisabilityCode, DateTime.Now.ToShortDateString()));
                return true;
            }

            AddError(SFileImportLogItem.ItemAction.Add, NewEntity.ID, NewEntity.Co,
                     "Disability Status (Pending): " + NewEntity.DisabilityCode, NewEntity.Errors, "");
            
            return false;
        }

        /// <summary>
        /// Same update-or-insert flow as the disability method, keyed by Co and Id. On update it
        /// overwrites six service-related fields and the veteran code, and the log entries use the
        /// code as the value.
        /// </summary>
        public bool SaveVeteranStatus(EVeteranStatus NewEntity)
        {
            var dbEntity = EVeteranStatus.GetByPrimaryKey(NewEntity.Co, NewEntity.Id);

            // Only an existing row is updated. Otherwise the incoming entity is inserted as given,
            // including any fields this method would not copy on update.
            if (dbEntity != null && dbEntity.IsExistingEntity)
            {
                dbEntity.ActiveDuty = NewEntity.ActiveDuty;
                dbEntity.DischargeDate = NewEntity.DischargeDate;
                dbEntity.ServiceBranch = NewEntity.ServiceBranch;
                dbEntity.ServiceCategory = NewEntity.ServiceCategory;
                dbEntity.ServiceRelatedDisability = NewEntity.ServiceRelatedDisability;
                dbEntity.VeteranCode = NewEntity.VeteranCode;

                try
                {
                    if (dbEntity.Save())
                    {
                        AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Update, dbEntity.Co, dbEntity.Id,
                                                          FileImportSched.LoggingDescription, "Veteran Status",
                                                          "Code", dbEntity.VeteranCode, DateTime.Now.ToShortDateString()));
                        return true;
                    }

                    AddError(SFileImportLogItem.ItemAction.Update, dbEntity.Id, dbEntity.Co,
                             "Veteran Status: " + dbEntity.VeteranCode, dbEntity.Errors, "");
                    return false;
                }
                catch (Exception ex)
                {
                    dbEntity.Errors.Insert(0, "Error updating existing disability status. Error: " + ex.Message);
                    AddError(SFileImportLogItem.ItemAction.ImportFaiure, dbEntity.Id, dbEntity.Co,
                             "Veteran Status: " + dbEntity.VeteranCode, dbEntity.Errors, "");
                    return false;
                }
            }

            // As in the other methods, an insert failure is reported through NewEntity.Errors, and
            // exceptions here are not caught.
            if (NewEntity.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Add, NewEntity.Co, NewEntity.Id,
                                                  FileImportSched.LoggingDescription, "Veteran Status",
                                                  "Code", NewEntity.VeteranCode, DateTime.Now.ToShortDateString()));
                return true;
            }

            AddError(SFileImportLogItem.ItemAction.Add, NewEntity.Id, NewEntity.Co,
                     "Veteran Status: " + NewEntity.VeteranCode, NewEntity.Errors, "");

            return false;
        }

        /// <summary>
        /// Logic is identical to SaveVeteranStatus; only the log and error labels carry
        /// "(Pending)". A change to one of the two methods usually needs mirroring in the other to
        /// keep their behaviour the same.
        /// </summary>
        public bool SavePendingVeteranStatus(EVeteranStatus NewEntity)
        {
            var dbEntity = EVeteranStatus.GetByPrimaryKey(NewEntity.Co, NewEntity.Id);

            if (dbEntity != null && dbEntity.IsExistingEntity)
            {
                dbEntity.ActiveDuty = NewEntity.ActiveDuty;
                dbEntity.DischargeDate = NewEntity.DischargeDate;
                dbEntity.ServiceBranch = NewEntity.ServiceBranch;
                dbEntity.ServiceCategory = NewEntity.ServiceCategory;
                dbEntity.ServiceRelatedDisability = NewEntity.ServiceRelatedDisability;
                dbEntity.VeteranCode = NewEntity.VeteranCode;

                try
                {
                    if (dbEntity.Save())
                    {
                        AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Update, dbEntity.Co, dbEntity.Id,
                                                          FileImportSched.LoggingDescription, "Veteran Status (Pending)",
                                                          "Code", dbEntity.VeteranCode, DateTime.Now.ToShortDateString()));
                        return true;
                    }

                    AddError(SFileImportLogItem.ItemAction.Update, dbEntity.Id, dbEntity.Co,
                             "Veteran Status (Pending): " + dbEntity.VeteranCode, dbEntity.Errors, "");
                    return false;
                }
                catch (Exception ex)
                {
                    dbEntity.Errors.Insert(0, "Error updating existing disability status. Error: " + ex.Message);
                    AddError(SFileImportLogItem.ItemAction.ImportFaiure, dbEntity.Id, dbEntity.Co,
                             "Veteran Status (Pending): " + dbEntity.VeteranCode, dbEntity.Errors, "");
                    return false;
                }
            }

            if (NewEntity.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Add, NewEntity.Co, NewEntity.Id,
                                                  FileImportSched.LoggingDescription, "Veteran Status (Pending)",
                                                  "Code", NewEntity.VeteranCode, DateTime.Now.ToShortDateString()));
                return true;
            }

            AddError(SFileImportLogItem.ItemAction.Add, NewEntity.Id, NewEntity.Co,
                     "Veteran Status (Pending): " + NewEntity.VeteranCode, NewEntity.Errors, "");

            return false;
        }

        /// <summary>
        /// Upserts an emergency contact. Which stored contact can be overwritten depends on the
        /// incoming IsPrimaryContact flag. A primary contact replaces the stored primary. A
        /// non-primary one replaces whatever GetFirstSecondaryContact returns. A new secondary row
        /// is only inserted when that lookup finds no existing entity.
        /// </summary>
        public bool SaveEmergencyContact(EEmerg NewEntity)
        {
            // Defaults to "Primary" and is switched only in the secondary branch. It feeds the log
            // description and error text, so the label follows the branch taken.
            var contactType = "Primary";
            EEmerg dbEntity = null;

            // ToBool converts the flag before branching. Whatever ToBool does not treat as true is
            // handled as a secondary contact.
            if (NewEntity.IsPrimaryContact.ToBool())
            {
                dbEntity = EEmerg.GetPrimaryContact(NewEntity.Co, NewEntity.Id);
            }
            else
            {
                dbEntity = EEmerg.GetFirstSecondaryContact(NewEntity.Co, NewEntity.Id);
                contactType = "Secondary";
            }

            if (dbEntity != null && dbEntity.IsExistingEntity)
            {
                // All fourteen contact fields are copied, including IsPrimaryContact. Blank values
                // in the import therefore blank out the stored values.
                dbEntity.Address1 = NewEntity.Address1;
                dbEntity.Address2 = NewEntity.Address2;
                dbEntity.CellPhone = NewEntity.CellPhone;
                dbEntity.City = NewEntity.City;
                dbEntity.Country = NewEntity.Country;
                dbEntity.County = NewEntity.County;
                dbEntity.EmailAddress = NewEntity.EmailAddress;
                dbEntity.HomePhone = NewEntity.HomePhone;
                dbEntity.IsPrimaryContact = NewEntity.IsPrimaryContact;
                dbEntity.Name = NewEntity.Name;
                dbEntity.Relationship = NewEntity.Relationship;
                dbEntity.State = NewEntity.State;
                dbEntity.WorkPhone = NewEntity.WorkPhone;
                dbEntity.Zip = NewEntity.Zip;

                try
                {
                    if (dbEntity.Save())
                    {
                        // Unlike the status methods, the log description is built from
                        // contactType, and string.Empty is passed where those methods pass
                        // FileImportSched.LoggingDescription. Name is logged as the value.
                        AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Update, dbEntity.Co, dbEntity.Id,
                                                          contactType + " Emergency Contact", string.Empty,
                                                          "Name", dbEntity.Name,
                                                          DateTime.Now.ToShortDateString()));
                        return true;
                    }

                    AddError(SFileImportLogItem.ItemAction.Update, dbEntity.Id, dbEntity.Co,
                             string.Format("{0} Emergency Contact: {1}", contactType, dbEntity.Name),
                             dbEntity.Errors, "");
                    return false;
                }
                catch (Exception ex)
                {
                    // An exception on update is logged under the Update action, whereas the status
                    // methods log it as ImportFaiure.
                    dbEntity.Errors.Insert(0, "Error updating existing emergency contact. Error: " + ex.Message);
                    AddError(SFileImportLogItem.ItemAction.Update, dbEntity.Id, dbEntity.Co,
                             string.Format("{0} Emergency Contact: {1}", contactType, dbEntity.Name),
                             dbEntity.Errors, "");
                    return false;
                }
            }

            // Insert path: reached when no matching stored contact exists. A Save exception here
            // propagates to the caller.
            if (NewEntity.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Add, NewEntity.Co, NewEntity.Id,
                                                  contactType + " Emergency Contact", string.Empty,
                                                  "Name", NewEntity.Name,
                                                  DateTime.Now.ToShortDateString()));
                return true;
            }

            AddError(SFileImportLogItem.ItemAction.Add, NewEntity.Id, NewEntity.Co,
                     string.Format("{0} Emergency Contact: {1}", contactType, NewEntity.Name),
                     NewEntity.Errors, "");

            return false;
        }

        /// <summary>
        /// Same lookup, field copy and insert flow as SaveEmergencyContact. Only the log and error
        /// labels add "(Pending)".
        /// </summary>
        public bool SavePendingEmergencyContact(EEmerg NewEntity)
        {
            var contactType = "Primary";
            EEmerg dbEntity = null;

            if (NewEntity.IsPrimaryContact.ToBool())
            {
                dbEntity = EEmerg.GetPrimaryContact(NewEntity.Co, NewEntity.Id);
            }
            else
            {
                dbEntity = EEmerg.GetFirstSecondaryContact(NewEntity.Co, NewEntity.Id);
                contactType = "Secondary";
            }

            // Same rule as the non-pending method: only a row flagged as existing is overwritten,
            // and otherwise NewEntity is saved as a new contact.
            if (dbEntity != null && dbEntity.IsExistingEntity)
            {
                dbEntity.Address1 = NewEntity.Address1;
                dbEntity.Address2 = NewEntity.Address2;
                dbEntity.CellPhone = NewEntity.CellPhone;
                dbEntity.City = NewEntity.City;
                dbEntity.Country = NewEntity.Country;
                dbEntity.County = NewEntity.County;
                dbEntity.EmailAddress = NewEntity.EmailAddress;
                dbEntity.HomePhone = NewEntity.HomePhone;
                dbEntity.IsPrimaryContact = NewEntity.IsPrimaryContact;
                dbEntity.Name = NewEntity.Name;
                dbEntity.Relationship = NewEntity.Relationship;
                dbEntity.State = NewEntity.State;
                dbEntity.WorkPhone = NewEntity.WorkPhone;
                dbEntity.Zip = NewEntity.Zip;

                try
                {
                    if (dbEntity.Save())
                    {
                        AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Update, dbEntity.Co, dbEntity.Id,
                                                          contactType + " Emergency Contact (Pending)", string.Empty,
                                                          "Name", dbEntity.Name,
                                                          DateTime.Now.ToShortDateString()));
                        return true;
                    }

                    AddError(SFileImportLogItem.ItemAction.Update, dbEntity.Id, dbEntity.Co,
                             string.Format("{0} Emergency Contact (Pending): {1}", contactType, dbEntity.Name),
                             dbEntity.Errors, "");
                    return false;
                }
                catch (Exception ex)
                {
                    dbEntity.Errors.Insert(0, "Error updating existing emergency contact. Error: " + ex.Message);
                    AddError(SFileImportLogItem.ItemAction.Update, dbEntity.Id, dbEntity.Co,
                             string.Format("{0} Emergency Contact (Pending): {1}", contactType, dbEntity.Name),
                             dbEntity.Errors, "");
                    return false;
                }
            }

            if (NewEntity.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Add, NewEntity.Co, NewEntity.Id,
                                                  contactType + " Emergency Contact (Pending)", string.Empty,
                                                  "Name", NewEntity.Name,
                                                  DateTime.Now.ToShortDateString()));
                return true;
            }

            AddError(SFileImportLogItem.ItemAction.Add, NewEntity.Id, NewEntity.Co,
                     string.Format("{0} Emergency Contact (Pending): {1}", contactType, NewEntity.Name),
                     NewEntity.Errors, "");

            return false;
        }

        /// <summary>
        /// Ends current coverage for employees of Company who are not in the import file. For each
        /// such employee, every plan whose item code matches one being imported and whose end date
        /// falls after m_PreprocessEndDate gets m_PreprocessEndDate as its end date. Returns false
        /// if any plan failed to save, but it still processes all remaining plans.
        /// </summary>
        private bool EInsPreprocess() 
        {
            // Stays true unless an individual plan save fails. A failure does not stop the loops,
            // so every qualifying plan is still attempted.
            var success = true;

            //Create dataset of all insurance plans slated for import
            foreach (var item in InsurancePlansToImport)
            {
                //create a list of all id and item codes for plans to import
                if (!m_IDsForImport.Contains(item.Id))
                {
                    // The Contains checks keep each id and item code in the lists once. Because
                    // the lists are members, entries from earlier calls remain and still count as
                    // imported.
                    m_IDsForImport.Add(item.Id);
                }

                if (!m_ItemCodesForImport.Contains(item.Icode))
                {
                    m_ItemCodesForImport.Add(item.Icode);
                }
            }

            //Load list of employee insurances that are current, on matching item codes, and have end dates after the
            //  preprocess end date
            foreach (var employee in EInfo.GetEmployees(Company.Co))
            {
                // Employees present in the import are skipped entirely, so only coverage for
                // employees absent from the file is shortened.
                if (!m_IDsForImport.Contains(employee.Id))
                {
                    foreach (var itemCode in m_ItemCodesForImport.Distinct())
                    {
                        // The employee's plan list is fetched again for every item code. The
                        // filter matches the code case-insensitively and keeps only plans ending
                        // strictly after the cutoff. A plan ending exactly on m_PreprocessEndDate,
                        // or earlier, is left alone.
                        var existingInsuranceItemCodes = EIns.GetList(employee.Co, employee.Id)
                                                             .Where(t => t.Icode.EqualsIgnoreCase(itemCode) &&
                                                                         t.EndDate.ToDate() >
                                                                         m_PreprocessEndDate.ToDate()).ToList();

                        foreach (var item in existingInsuranceItemCodes)
                        {
                            // Caps the plan at the cutoff. For example, a plan ending a year after
                            // the cutoff now ends on the cutoff date.
                            item.EndDate = m_PreprocessEndDate;
                            // If the plan would only have started after the cutoff, its start is
                            // pulled back to the new end date so start never exceeds end. This
                            // leaves a plan that begins and ends on the cutoff date.
                            if (item.EndDate.ToDate() < item.StartDate.ToDate())
                            {
                                item.StartDate = item.EndDate;
                            }
                            if (item.Save())
                            {
                                // Successful trims are logged with the ImportFaiure action, the
                                // item code as the field, and m_PreprocessEndDate as the final
                                // argument.
                                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.ImportFaiure,
                                                                  employee.Co, employee.Id,
                                                                  FileImportSched.LoggingDescription, item.Icode,
                                                                  "", "", m_PreprocessEndDate));
                            }
                            else
                            {
                                // Logs the plan's own error list and marks the whole run as
                                // failed. The loop then moves on to the next plan.
                                AddError(SFileImportLogItem.ItemAction.ImportFaiure, employee.Id, employee.Co,
                                         item.Icode, item.Errors, "");
                                success = false;
                            }
                        }
                    }
                }
            }
            // True only when every trimmed plan saved, including when there was nothing to trim.
            return success;
        }
        
    }
}
