/*
 * Writes imported employee tax, direct deposit and disability records, each as a new record, an
 * in-place update or an end dated older entry followed by a new one. Each method looks up the
 * current records for the company and employee, decides which case applies, saves through the
 * entities' own Save methods and reports every outcome through AddInfoMsg or AddError. The direct
 * deposit methods end date an older entry the day before the new start date; a new 100 percent
 * deposit also closes every other active 100 percent deposit. SavePendingDirDep differs from
 * SaveDirDep only in its log text and in not catching exceptions from the update save. Failures
 * are returned as false instead of thrown, except where a Save call sits outside a try block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Microsoft.VisualBasic;



using SelleNex.KYSSSQL;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using Microsoft.Extensions.Logging;
using ExcelDataReader;

namespace SelleNex.JobProcessors.JobHelpers.DataImport
{
    public partial class GenericImport : DataImportFileBase
    {
        /// <summary>
        /// For each tax related to tcode with a matching taxType, makes sure the employee has an
        /// entry from startDate carrying the given exemptions and filing status. An unchanged entry
        /// is left alone. An entry that started earlier and runs past startDate is end dated. An
        /// entry starting exactly on startDate is rewritten in place, and otherwise a new entry is
        /// created. Returns false if any save failed, but still processes the remaining related
        /// taxes.
        /// </summary>
        public bool SavePendingRelatedTaxes(string co, string id, string tcode, string filingStatus, decimal exemptions, decimal exemptions2, string taxType, DateTime startDate)
        {
            // Only ever set to false. A failure on one related tax doesn't stop the loop, so later
            // taxes are still saved.
            bool passed = true;

            // The employee's taxes as of startDate. Each related tax is matched against this list
            // by Tcode.
            List<ETax> taxes = ETax.GetAllTaxes(co, id, startDate);


            STaxCodes tax = STaxCodes.GetByPrimaryKey(tcode);

            // Related tax codes as of startDate. Only those whose TaxType equals taxType exactly
            // are handled below.
            List<STaxCodes> sTaxes = tax.GetRelatedTaxes(startDate.ToShortDateString());

            foreach (STaxCodes sTax in sTaxes)
            {
                if (sTax.TaxType == taxType)
                {
                    STaxCodeDetails taxDetail = STaxCodeDetails.GetByTCode(sTax.Tcode, startDate.ToShortDateString());
                    if(taxDetail == null)
                    {
                        // A missing detail row only writes the tax code to the console. The check
                        // below then fails, so this related tax is skipped without logging or
                        // changing passed.
                        System.Console.Write(sTax.Tcode);
                    }
                    if (taxDetail?.IsExistingEntity == true)
                    {


                        // Computed once here because it is used both for the equality check and as
                        // the fallback when the incoming filing status is invalid.
                        var defaultFilingStatus = taxDetail.DefaultFilingStatus();
                        // The status the new entry gets below, which the existing entry is compared with.
                        var savedFilingStatus = taxDetail.TakesFilingStatus(filingStatus) ? filingStatus : defaultFilingStatus;
                        // The company-level check reads Company.Co, not the co argument. A related
                        // tax with no company entry at startDate gets no employee entry.
                        CTax checkTax = CTax.GetByTCode(Company.Co, taxDetail.Tcode, startDate);
                        if (checkTax?.IsExistingEntity == true)
                        {
                            //Check if tax exists
                            ETax toEmployee = taxes.Where(t => t.Tcode == taxDetail.Tcode).Take(1).SingleOrDefault();

                            if (toEmployee?.IsExistingEntity == true)
                            {
                                // Exemptions are compared as decimals, so stored "2" and "2.0"
                                // match 2m. If all three values match, nothing is saved or logged
                                // for this tax.
                                if (toEmployee.Exemptions.ToDecimal() == exemptions 
                                    && toEmployee.Exemptions2.ToDecimal() == exemptions2 
                                    && toEmployee.FilingStatus == savedFilingStatus)
                                {
                                    continue;
                                }
                                //Tax will have an end date of the new start date - 1 day
                                else if (toEmployee.EndDate.ToShortDate() > startDate  && 
                                         toEmployee.StartDate.ToShortDate() < startDate)
                                {
                                    // Example: an entry starting on the 1st and ending far in the
                                    // future, with startDate on the 15th, passes both strict
                                    // checks and gets an end date on the 14th. An entry starting
                                    // on startDate fails the second check and is rewritten in
                                    // place below. An entry already ending on or before startDate
                                    // is left as is.
                                    toEmployee.EndDate = startDate.AddDays(-1).ToShortDateString();


                                    try
                                    {
                                        // A failed end-date save marks the run as failed, but the
                                        // new entry below is still written. The old and new
                                        // entries can then overlap.
                                        if (toEmployee.Save())
                                        {
                                            // The end dating is logged with the Delete action and
                                            // carries the new end date.
                                            AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Delete, toEmployee.Co, toEmployee.Id,
                                                                              FileImportSched.LoggingDescription, "Tax", "TCode", toEmployee.Tcode, toEmployee.EndDate.ToShortDateString()));
                                        }
                                        else
                                        {
                                            AddError(SFileImportLogItem.ItemAction.Delete, toEmployee.Id, toEmployee.Co, string.Format("Tax: {0}", toEmployee.Tcode), toEmployee.Errors, "");
                                            passed = false;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // The exception text is put first in the entity's Errors
                                        // so AddError reports it with any validation messages.
                                        toEmployee.Errors.Insert(0, "Error updating end date on existing tax. Error: " + ex.Message);
                                        AddError(SFileImportLogItem.ItemAction.Delete, toEmployee.Id, toEmployee.Co, string.Format("Tax: {0}", toEmployee.Tcode), toEmployee.Errors, "");
                                        passed = false;
                                    }
                                }
                            }

                            // This step runs both when no entry exists and when an existing entry
                            // differs, whether or not that entry was end dated. An existing entry
                            // that starts on startDate is updated in place.
                            var newTax = (toEmployee?.IsExistingEntity == true && toEmployee.StartDate.ToShortDate() == startDate)
                                         ? toEmployee
                                         : ETax.CreateEntity(true);
                            // When the existing entry is reused, these assignments overwrite its
                            // key fields with the same values. Only the exemptions and filing
                            // status really change.
                            newTax.Co = co;
                            newTax.Id = id;
                            newTax.StartDate = startDate.ToShortDateString();
                            newTax.Tcode = taxDetail.Tcode;


                            // Exemptions are written only when the tax detail uses them. On a
                            // reused entry an unused field keeps its old value. On a new entity it
                            // stays whatever CreateEntity set.
                            if (taxDetail.UseExemptions1.ToBool())
                            {
                                newTax.Exemptions = exemptions.ToString();
                            }

                            if (taxDetail.UseExemptions2.ToBool())
                            {
                                newTax.Exemptions2 = exemptions2.ToString();
                            }

                            //If the filing status is there - but not valid we set it to default
                            newTax.FilingStatus = filingStatus;
                            // Validity is judged by the entity itself. An invalid status,
                            // including an empty one, becomes the tax's default status.
                            if(!newTax.IsValidFilingStatus())
                            {
                                newTax.FilingStatus = defaultFilingStatus;
                            }

                            //Save the entity
                            if (newTax.Save())
                            {

                                //Log Entity
                                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.New, newTax.Co, newTax.Id,
                                                                   FileImportSched.LoggingDescription, "Tax", "TCode", newTax.Tcode, newTax.StartDate.ToShortDateString()));
                            }
                            else
                            {
                                // A failed save is logged with the New action and flips passed,
                                // and the loop goes on to the next related tax. This save has no
                                // catch, so an exception here leaves the method.
                                AddError(SFileImportLogItem.ItemAction.New, newTax.Id, newTax.Co, string.Format("Tax: {0}", newTax.Tcode), newTax.Errors, "");
                                passed = false;
                            }

                        }

                    }
                }
            }

            // Also true when no related tax matched taxType or none passed the detail and company
            // checks.
            return passed;

        }
        /// <summary>
        /// Saves one direct deposit for an employee. An active record found by account and transit
        /// whose values match is updated and the method returns. Otherwise any found record is end
        /// dated and a new record is inserted. A new 100 percent deposit first end dates every
        /// other active 100 percent deposit. Returns false at the first failed or throwing save,
        /// leaving earlier saves in place.
        /// </summary>
        public bool SaveDirDep(EDirDep NewEntity, string LastName, string FirstName, string PrimaryOrSecondary)
        {


            //Set default start dates if needed
            if (string.IsNullOrEmpty(NewEntity.StartDate)) { NewEntity.StartDate = Company.CurrentCheckDate.ToShortDateString(); }
            // A blank end date becomes a fixed far-future date, so the deposit stays open-ended.
            if (string.IsNullOrEmpty(NewEntity.EndDate )) { NewEntity.EndDate = new DateTime(2100, 12, 31).ToShortDateString(); }

            //Check for an existing direct deposit
            var dirDep = EDirDep.GetActiveByAccountAndTransit(NewEntity.Co, NewEntity.Id, NewEntity.Account, NewEntity.Transit, NewEntity.StartDate.ToShortDateString());

            // The lookup uses the new entry's account, transit and start date, so only deposits
            // active on that start date can match.
            if (dirDep?.IsExistingEntity == true)
            {
                
                // Captured before any branch changes the found record. The prenote date may be
                // carried over to the new entry.
                string prenoteDate = dirDep.PrenoteDate;
                string seq = dirDep.Sequence;


                //All criteria equal then update the existing
                if (dirDep.Account.EqualsIgnoreCase(NewEntity.Account) && dirDep.Transit.EqualsIgnoreCase(NewEntity.Transit))
                {

                    // Only these fields, the name, the end date and the prenote date are copied.
                    // The existing start date and sequence stay as they were.
                    dirDep.Amount = NewEntity.Amount;
                    dirDep.AmountCode = NewEntity.AmountCode;
                    dirDep.Checking = NewEntity.Checking;
                    dirDep.ExcludeSpecial = NewEntity.ExcludeSpecial;
                    if (string.IsNullOrEmpty(NewEntity.NameOnAccount))
                    {
                        // A blank incoming name becomes "Last, First", for example "Smith, Ann".
                        dirDep.NameOnAccount = string.Format("{0}, {1}", LastName, FirstName);
                    }
                    else
                    {
                        dirDep.NameOnAccount = NewEntity.NameOnAccount;
                    }
                    //if you have a direct deposit at the same bank you cannot 
                    //have multiple accounts so it would be ok to just update the date range and move on
                    dirDep.EndDate = NewEntity.EndDate;
                    // Replaced unconditionally, so a null incoming prenote date clears it here.
                    // The other branch keeps the old one in that case.
                    dirDep.PrenoteDate = NewEntity.PrenoteDate;


                    try
                    {
                        if (dirDep.Save())
                        {
                            //Log Entity
                            AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Update, dirDep.Co, dirDep.Id,
                                                              FileImportSched.LoggingDescription, string.Format("{0} Direct Deposit", PrimaryOrSecondary), "Account/Transit",
                                                              string.Format("{0}/{1}", dirDep.Account, dirDep.Transit), dirDep.StartDate.ToShortDateString()));
                            // The update path returns here. The 100 percent end dating and the
                            // sequence calculation below run only when a new record is inserted.
                            return true;
                        }
                        else
                        {
                            AddError(SFileImportLogItem.ItemAction.Update, dirDep.Id, dirDep.Co, string.Format("{0} Direct Deposit: {1}/{2}", PrimaryOrSecondary, dirDep.Account, dirDep.Transit), dirDep.Errors, "");
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        //adding custom error message because it was not getting added to errors list
                        dirDep.Errors.Insert(0, "Error updating existing direct deposit. Error: " + ex.Message);
                        AddError(SFileImportLogItem.ItemAction.Update, dirDep.Id, dirDep.Co, string.Format("{0} Direct Deposit: {1}/{2}", PrimaryOrSecondary, dirDep.Account, dirDep.Transit), dirDep.Errors, "");
                        return false;

                    }
                }
                else
                {
                    /************
                     * An existing direct deposit is hit. If no prenote date was given we keep the
                     * current prenote date and move on to inserting the new record
                     * 
                     */
                    if(NewEntity.PrenoteDate == null)
                    {
                        // Only a null prenote date is replaced. An empty string is kept as given.
                        NewEntity.PrenoteDate = prenoteDate;
                    }

                    NewEntity.Sequence = seq;

                    //All criteria is different meaning they are switching to a new account so we want to end date the
                    //old entry
                    DateTime endDate = NewEntity.StartDate.ToDate().AddDays(-1);
                    // If the old record starts after the new start date, its start is pulled back
                    // too, so its range never ends before it begins. Example: old start on the
                    // 10th, new start on the 5th, end date on the 4th. The old record is saved as
                    // running from the 4th to the 4th.
                    if (endDate < Convert.ToDateTime(dirDep.StartDate))
                    {
                        dirDep.StartDate = endDate.ToString();
                    }
                    dirDep.EndDate = endDate.ToString();
                    


                    try
                    {
                        // On success, control falls through to the sequence and insert steps
                        // below. The Delete action in the log records the end dating, not a
                        // removal.
                        if (dirDep.Save())
                        {
                            AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Delete, dirDep.Co, dirDep.Id,
                                                              FileImportSched.LoggingDescription, string.Format("{0} Direct Deposit", PrimaryOrSecondary), "Account/Transit",
                                                              string.Format("{0}/{1}", dirDep.Account, dirDep.Transit), dirDep.EndDate.ToShortDateString()));
                        }
                        else
                        {
                            AddError(SFileImportLogItem.ItemAction.Delete, dirDep.Id, dirDep.Co, string.Format("{0} Direct Deposit: {1}/{2}", PrimaryOrSecondary, dirDep.Account, dirDep.Transit), dirDep.Errors, "");
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        //adding custom error message because it was not getting added to errors list
                        dirDep.Errors.Insert(0, "Error updating end date on existing direct deposit. Error: " + ex.Message);
                        AddError(SFileImportLogItem.ItemAction.Delete, dirDep.Id, dirDep.Co, string.Format("{0} Direct Deposit: {1}/{2}", PrimaryOrSecondary, dirDep.Account, dirDep.Transit), dirDep.Errors, "");
                        return false;

                    }


                    
                }


            }
            /* If a new direct deposit is 100% we need to end date all other 100% direct deposit entries found*/
            if (NewEntity.Amount.ToDecimal() == 100m && NewEntity.AmountCode == "%")
            {
                // A 100 percent deposit always takes sequence 99, replacing any sequence set
                // earlier.
                NewEntity.Sequence = 99.ToString();

                //get all active direct deposits and filter for the ones that are 100%
                List<EDirDep> dirDepEntries = EDirDep.GetActiveList(NewEntity.Co, NewEntity.Id, NewEntity.StartDate.ToShortDateString())
                                                     .Where(t => t.Amount.ToDecimal() == 100 && t.AmountCode.EqualsIgnoreCase("%")).ToList();


                foreach (EDirDep existingEntry in dirDepEntries)
                {
                    //Calculate the end date
                    DateTime endDate = NewEntity.StartDate.ToDate().AddDays(-1);
                    // The same clamp as above: a record starting after the computed end date is
                    // collapsed to a single day.
                    if (endDate < Convert.ToDateTime(existingEntry.StartDate))
                    {
                        existingEntry.StartDate = endDate.ToString();
                    }
                    existingEntry.EndDate = endDate.ToString();

                    try
                    {
                        if (existingEntry.Save())
                        {
                            AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Delete, existingEntry.Co, existingEntry.Id,
                                                                          FileImportSched.LoggingDescription, string.Format("{0} Direct Deposit", "Existing"), "Account/Transit",
                                                                          string.Format("{0}/{1}", existingEntry.Account, existingEntry.Transit), existingEntry.EndDate.ToShortDateString()));
                        }
                        else
                        {
                            AddError(SFileImportLogItem.ItemAction.Delete, existingEntry.Id, existingEntry.Co, string.Format("{0} Direct Deposit: {1}/{2}", "Existing", existingEntry.Account, existingEntry.Transit), existingEntry.Errors, "");
                            // The first failure stops the method. Entries already end dated stay
                            // saved, and the new deposit is not inserted.
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        //adding custom error message because it was not getting added to errors list
                        existingEntry.Errors.Insert(0, "Error updating end date on existing direct deposit. Error: " + ex.Message);
                        AddError(SFileImportLogItem.ItemAction.Delete, existingEntry.Id, existingEntry.Co, string.Format("{0} Direct Deposit: {1}/{2}", "Existing", existingEntry.Account, existingEntry.Transit), existingEntry.Errors, "");
                        return false;

                    }
                }
            }
            //set the sequence number if not 100%
            else
            {
                // A deposit that isn't 100 percent gets the next free sequence for the employee as
                // of its start date, replacing any sequence set earlier.
                NewEntity.Sequence = EDirDep.GetNextSequence(NewEntity.Co, NewEntity.Id, NewEntity.StartDate.ToShortDateString()).ToString();
            }

            // Applied only on the insert path. The update path sets the name itself.
            if (string.IsNullOrEmpty(NewEntity.NameOnAccount))
            {
                NewEntity.NameOnAccount = string.Format("{0}, {1}", LastName, FirstName);
            }

            // The final insert. Reaching it means every end dating above succeeded. Its Save has
            // no catch, so an exception propagates to the caller.
            if (NewEntity.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.New, NewEntity.Co, NewEntity.Id,
                                                              FileImportSched.LoggingDescription, string.Format("{0} Direct Deposit", PrimaryOrSecondary), "Account/Transit",
                                                              string.Format("{0}/{1}", NewEntity.Account, NewEntity.Transit), NewEntity.StartDate.ToShortDateString()));
                return true;
            }
            else
            {
                AddError(SFileImportLogItem.ItemAction.New, NewEntity.Id, NewEntity.Co, string.Format("{0} Direct Deposit: {1}/{2}", PrimaryOrSecondary, NewEntity.Account, NewEntity.Transit), NewEntity.Errors, "");
                return false;
            }

        }
        /// <summary>
        /// Same flow and return rules as SaveDirDep. The log entries carry "(Pending)" after the
        /// deposit type and an empty string where SaveDirDep passes
        /// FileImportSched.LoggingDescription. The update save at the top has no try block.
        /// </summary>
        public bool SavePendingDirDep(EDirDep NewEntity, string LastName, string FirstName, string PrimaryOrSecondary)
        {


            //Set default start dates if needed
            if (string.IsNullOrEmpty(NewEntity.StartDate)) { NewEntity.StartDate = Company.CurrentCheckDate.ToShortDateString(); }
            if (string.IsNullOrEmpty(NewEntity.EndDate)) { NewEntity.EndDate = new DateTime(2100, 12, 31).ToShortDateString(); }

            //Check for an existing direct deposit
            var dirDep = EDirDep.GetActiveByAccountAndTransit(NewEntity.Co, NewEntity.Id, NewEntity.Account, NewEntity.Transit, NewEntity.StartDate.ToShortDateString());


            // Found by account, transit and start date. A matching record is updated, and any
            // other found record is end dated before the new one is inserted.
            if (dirDep?.IsExistingEntity == true)
            {


                // Saved before the record is changed so the insert path can reuse the old prenote
                // date.
                string prenoteDate = dirDep.PrenoteDate;
                string seq = dirDep.Sequence;

                //All criteria equal then update the existing
                if (dirDep.Account.EqualsIgnoreCase(NewEntity.Account) && dirDep.Transit.EqualsIgnoreCase(NewEntity.Transit))
                {

                    dirDep.Amount = NewEntity.Amount;
                    dirDep.AmountCode = NewEntity.AmountCode;
                    dirDep.Checking = NewEntity.Checking;
                    dirDep.ExcludeSpecial = NewEntity.ExcludeSpecial;
                    if (string.IsNullOrEmpty(NewEntity.NameOnAccount))
                    {
                        dirDep.NameOnAccount = string.Format("{0}, {1}", LastName, FirstName);
                    }
                    else
                    {
                        dirDep.NameOnAccount = NewEntity.NameOnAccount;
                    }
                    //if you have a direct deposit at the same bank you cannot 
                    //have multiple accounts so it would be ok to just update the date range and move on
                    dirDep.EndDate = NewEntity.EndDate;
                    // Overwritten even when the incoming prenote date is null. Only the insert
                    // path falls back to the old value.
                    dirDep.PrenoteDate = NewEntity.PrenoteDate;


                    // This save is not wrapped in a try block, so an exception from it propagates
                    // to the caller instead of being logged.
                    if (dirDep.Save())
                    {
                        //Log Entity
                        AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Update, dirDep.Co, dirDep.Id,
                                                          string.Format("{0} Direct Deposit (Pending)", PrimaryOrSecondary), string.Empty, "Account/Transit",
                                                          string.Format("{0}/{1}", dirDep.Account, dirDep.Transit), dirDep.StartDate.ToShortDateString()));

                        // Returns without running the 100 percent end dating or the sequence
                        // calculation.
                        return true;
                    }
                    else
                    {
                        AddError(SFileImportLogItem.ItemAction.Update, dirDep.Id, dirDep.Co, string.Format("{0} Direct Deposit (Pending): {1}/{2}", PrimaryOrSecondary, dirDep.Account, dirDep.Transit), dirDep.Errors, "");
                        return false;
                    }



                }
                else
                {
                    /************
                     * An existing direct deposit is hit. If no prenote date was given we keep the
                     * current prenote date and move on to inserting the new record
                     * 
                     */
                    if (NewEntity.PrenoteDate == null)
                    {
                        // A null incoming prenote date inherits the end-dated record's value. Any
                        // other value, including empty, is kept.
                        NewEntity.PrenoteDate = prenoteDate;
                    }

                    NewEntity.Sequence = seq;


                    //All criteria is different meaning they are switching to a new account so we want to end date the
                    //old entry
                    

                    //Calculate the end date
                    DateTime endDate = NewEntity.StartDate.ToDate().AddDays(-1);
                    // Keeps the old record's start no later than its new end date. A record that
                    // would start after the new start date becomes a one-day range on the day
                    // before.
                    if (endDate < Convert.ToDateTime(dirDep.StartDate))
                    {
                        dirDep.StartDate = endDate.ToString();
                    }
                    dirDep.EndDate = endDate.ToString();



                    try
                    {
                        // A successful end dating is logged as a Delete with the new end date.
                        // Control then continues to the insert below.
                        if (dirDep.Save())
                        {
                            AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Delete, dirDep.Co, dirDep.Id,
                                                              string.Format("{0} Direct Deposit (Pending)", PrimaryOrSecondary), string.Empty, "Account/Transit",
                                                              string.Format("{0}/{1}", dirDep.Account, dirDep.Transit), dirDep.EndDate.ToShortDateString()));
                        }
                        else
                        {
                            AddError(SFileImportLogItem.ItemAction.Delete, dirDep.Id, dirDep.Co, string.Format("{0} Direct Deposit (Pending): {1}/{2}", PrimaryOrSecondary, dirDep.Account, dirDep.Transit), dirDep.Errors, "");
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        //adding custom error message because it was not getting added to errors list
                        dirDep.Errors.Insert(0, "Error updating end date on existing direct deposit. Error: " + ex.Message);
                        AddError(SFileImportLogItem.ItemAction.Delete, dirDep.Id, dirDep.Co, string.Format("{0} Direct Deposit (Pending): {1}/{2}", PrimaryOrSecondary, dirDep.Account, dirDep.Transit), dirDep.Errors, "");
                        return false;
                    }
                }


            }
            /* If a new direct deposit is 100% we need to end date all other 100% direct deposit entries found,
             * otherwise calculate the needed sequence number*/
            if (NewEntity.Amount.ToDecimal() == 100m && NewEntity.AmountCode == "%")
            {
                // A 100 percent deposit is fixed at sequence 99 whatever was set before.
                NewEntity.Sequence = 99.ToString();

                //get all active direct deposits and filter for the ones that are 100%
                List<EDirDep> dirDepEntries = EDirDep.GetActiveList(NewEntity.Co, NewEntity.Id, NewEntity.StartDate.ToShortDateString())
                                                     .Where(t => t.Amount.ToDecimal() == 100 && t.AmountCode.EqualsIgnoreCase("%")).ToList();


                foreach (EDirDep existingEntry in dirDepEntries)
                {
                    //Calculate the end date
                    DateTime endDate = NewEntity.StartDate.ToDate().AddDays(-1);
                    // The same clamp as in the single-record case.
                    if (endDate < Convert.ToDateTime(existingEntry.StartDate))
                    {
                        existingEntry.StartDate = endDate.ToString();
                    }
                    existingEntry.EndDate = endDate.ToString();


                    try
                    {
                        if (existingEntry.Save())
                        {
                            AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Delete, existingEntry.Co, existingEntry.Id,
                                                                          string.Format("{0} Direct Deposit (Pending)", "Existing"), string.Empty, "Account/Transit",
                                                                          string.Format("{0}/{1}", existingEntry.Account, existingEntry.Transit), existingEntry.EndDate.ToShortDateString()));
                        }
                        else
                        {
                            AddError(SFileImportLogItem.ItemAction.Delete, existingEntry.Id, existingEntry.Co, string.Format("{0} Direct Deposit (Pending): {1}/{2}", "Existing", existingEntry.Account, existingEntry.Transit), existingEntry.Errors, "");
                            // A failure returns at once. Earlier end-dated entries remain saved,
                            // and the new deposit is never inserted.
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        //adding custom error message because it was not getting added to errors list
                        existingEntry.Errors.Insert(0, "Error updating end date on existing direct deposit (pending). Error: " + ex.Message);
                        AddError(SFileImportLogItem.ItemAction.Delete, existingEntry.Id, existingEntry.Co, string.Format("{0} Direct Deposit (Pending): {1}/{2}", "Existing", existingEntry.Account, existingEntry.Transit), existingEntry.Errors, "");
                        return false;

                    }
                }
            }
            //Calculate the needed sequence number when not 100%
            else
            {
                // Anything other than exactly 100 with code "%" gets the next sequence as of the
                // start date.
                NewEntity.Sequence = EDirDep.GetNextSequence(NewEntity.Co, NewEntity.Id, NewEntity.StartDate.ToShortDateString()).ToString();
            }

            // A blank name defaults to "Last, First", the same as SaveDirDep.
            if (string.IsNullOrEmpty(NewEntity.NameOnAccount))
            {
                NewEntity.NameOnAccount = string.Format("{0}, {1}", LastName, FirstName);
            }

            // The insert runs only after every earlier save succeeded. An exception here is not
            // caught.
            if (NewEntity.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.New, NewEntity.Co, NewEntity.Id,
                                                              string.Format("{0} Direct Deposit (Pending)", PrimaryOrSecondary), string.Empty, "Account/Transit",
                                                              string.Format("{0}/{1}", NewEntity.Account, NewEntity.Transit), NewEntity.StartDate.ToShortDateString()));
                return true;
            }
            else
            {
                AddError(SFileImportLogItem.ItemAction.New, NewEntity.Id, NewEntity.Co, string.Format("{0} Direct Deposit (Pending): {1}/{2}", PrimaryOrSecondary, NewEntity.Account, NewEntity.Transit), NewEntity.Errors, "");
                return false;
            }

        }
        /// <summary>
        /// Stores the employee's disability status. An existing record for the same company and
        /// employee is updated, otherwise the incoming entity is saved as new. Returns whether the
        /// save succeeded, with the outcome logged either way.
        /// </summary>
        public bool SaveDisabilityStatus(EDisability NewEntity)
        {

            // Looked up by company and employee only, so each employee has at most one disability
            // record, which this method overwrites.
            EDisability disabilityStatus = EDisability.GetByPrimaryKey(NewEntity.Co, NewEntity.ID);
            if (disabilityStatus?.IsExistingEntity == true)
            {
                // Only the code, disclosure date and notes are copied. Any other field on the
                // incoming entity is ignored when a record exists.
                disabilityStatus.DisabilityCode = NewEntity.DisabilityCode;
                disabilityStatus.DisclosureDate = NewEntity.DisclosureDate;
                disabilityStatus.Notes = NewEntity.Notes;

                try
                {
                    if (disabilityStatus.Save())
                    {
                        // The log entry is stamped with today's date, since the record carries no
                        // start date.
                        AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Update, disabilityStatus.Co, disabilityStatus.ID,
                                                          FileImportSched.LoggingDescription, "Disability Status", "Code", disabilityStatus.DisabilityCode,
                                                          DateTime.Now.ToShortDateString()));
                        return true;
                    }
                    else
                    {
                        AddError(SFileImportLogItem.ItemAction.Update, disabilityStatus.ID, disabilityStatus.Co, string.Format("Disability Status: {0}", disabilityStatus.DisabilityCode), disabilityStatus.Errors, "");
                        return false;
                    }

                }
                catch (Exception ex)
                {
                    //adding custom error message because it was not getting added to errors list
                    disabilityStatus.Errors.Insert(0, "Error updating existing disability status. Error: " + ex.Message);
                    // The exception message is put first in the record's Errors before logging,
                    // and the method returns false.
                    AddError(SFileImportLogItem.ItemAction.Delete, disabilityStatus.ID, disabilityStatus.Co, string.Format("Disability Status: {0}", disabilityStatus.DisabilityCode), disabilityStatus.Errors, "");
                    return false;
                }

            }
            else
            {
                // No existing record, so the incoming entity is saved as given. This save has no
                // catch, so an exception propagates to the caller.
                if (NewEntity.Save())
                {
                    AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.New, NewEntity.Co, NewEntity.ID,
                                                      FileImportSched.LoggingDescription, "Disability Status", "Code", NewEntity.DisabilityCode,
                                                       DateTime.Now.ToShortDateString()));
                    return true;
                }
                else
                {
                    AddError(SFileImportLogItem.ItemAction.New, NewEntity.ID, NewEntity.Co, string.Format("Disability Status: {0}", NewEntity.DisabilityCode), NewEntity.Errors, "");
                    return false;
                }
            }
        }

    }
}
