/*
 * Writes employee tax setup rows during a generic data import, with rows dated by start and end.
 * Each Save method first looks up the row in force at the start date. If the stored values already
 * match, it returns true and writes nothing. Otherwise it end-dates that row the day before the
 * start date when the date falls strictly inside it, then creates a new row starting on that date.
 * Each write is reported through AddInfoMsg on success or AddError on failure, and the bool result
 * tells the caller whether the writes succeeded. The Local variants take their values from an ETax
 * instead of separate arguments, the Pending variants copy more fields onto the new row, and
 * SaveRelatedTaxes applies the same steps to each related tax code of one type.
 */
using System;
using System.Data;
using System.Linq;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.JobProcessors.JobHelpers.DataImport
{
    public partial class GenericImport : DataImportFileBase
    {
        /// <summary>
        /// Every value arrives as a typed argument while the entity's fields are strings, so the
        /// match test converts each stored field with ToDecimal or ToBool and the new row gets each
        /// argument through ToString. Returns false only when a save fails or throws; a full match
        /// counts as success.
        /// </summary>
        public bool SaveTax(string co, string id, string tcode, string filingStatus, decimal exemptions, decimal exemptions2, decimal exemptions3, decimal taxcredits, decimal additionalIncome, decimal addlDeductions, bool overrideTaxCalc, decimal additionalAmount, decimal additionalPercentage, DateTime startDate)
        {
            
            // Finds the employee's row for this tax code at startDate; the result may be null or
            // an entity not yet stored, which is why the test below checks both.
            ETax existingTax = ETax.GetTax(co, id, tcode, startDate);
           
            // When no stored row is found, the method goes straight to creating the new row with
            // nothing to end-date.
            if (existingTax != null && existingTax.IsExistingEntity)
            {
                // All ten values must match for the import to be a no-op; one differing value, for
                // example stored Exemptions of 2 against an argument of 3, leads on to a new dated
                // row.
                if (existingTax.Exemptions.ToDecimal() == exemptions && existingTax.Exemptions2.ToDecimal() == exemptions2 &&
                    existingTax.Exemptions3.ToDecimal() == exemptions3 && existingTax.TaxCredits.ToDecimal() == taxcredits && existingTax.AddlIncome.ToDecimal() == additionalIncome && 
                    existingTax.AddlDeductions.ToDecimal() == addlDeductions && existingTax.OverrideTaxCalc.ToBool() == overrideTaxCalc && 
                    existingTax.AdditionalAmount.ToDecimal() == additionalAmount && existingTax.AdditionalPercentage.ToDecimal() == additionalPercentage && existingTax.FilingStatus == filingStatus)
                {
                    return true;
                }

                // Both comparisons are strict, so the old row is closed only when startDate lies
                // strictly between its start and end. Example: a row running 01/01 to 12/31 with
                // startDate 07/01 gets EndDate 06/30, and the new row below starts 07/01. When
                // startDate equals the old start date, the old row is left unchanged.
                if (existingTax.EndDate.ToShortDate() > startDate &&
                    existingTax.StartDate.ToShortDate() < startDate)
                {
                    // Ending the old row the day before the new start keeps the two date ranges
                    // from overlapping.
                    existingTax.EndDate = startDate.AddDays(-1).ToShortDateString();
                    try
                    {
                        // A false return and an exception are both logged and both return before
                        // the new row is created, so no new row is written beside one that could
                        // not be end-dated.
                        if (existingTax.Save())
                            AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.E, existingTax.Co, existingTax.Id, FileImportSched.LoggingDescription, "Tax", "TCode", existingTax.Tcode, existingTax.EndDate.ToShortDateString()));
                        else
                        {
                            AddError(SFileImportLogItem.ItemAction.E, existingTax.Id, existingTax.Co, $"Tax: {existingTax.Tcode}", existingTax.Errors);
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception message is put first in the entity's error list so it
                        // leads the logged errors.
                        existingTax.Errors.Insert(0, "Error updating end date on existing tax. Error: " + ex.Message);
                        AddError(SFileImportLogItem.ItemAction.E, existingTax.Id, existingTax.Co, $"Tax: {existingTax.Tcode}", existingTax.Errors);
                        return false;
                    }
                }

            }

            // Reached when no stored row exists and when the stored row differed; in the second
            // case that row was already end-dated above if startDate fell inside it.
            var tObj = ETax.CreateEntity();

            tObj.Co = co;
            tObj.Id = id;
            tObj.StartDate = startDate.ToShortDateString();
            tObj.Tcode = tcode;
            tObj.FilingStatus = filingStatus;
            // Only these fields are set on the new row; Exemptions3, TaxCredits, AddlIncome and
            // AddlDeductions are not assigned here.
            tObj.Exemptions = exemptions.ToString();
            tObj.Exemptions2 = exemptions2.ToString();
            tObj.OverrideTaxCalc = overrideTaxCalc.ToString();
            tObj.AdditionalAmount = additionalAmount.ToString();
            tObj.AdditionalPercentage = additionalPercentage.ToString();
            // A false return from Save leaves the reasons in tObj.Errors, which AddError logs
            // below.
            if (tObj.Save())
            {
                // This entry carries the new row's start date, while the end-dating entry above
                // carries the old row's new end date.
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.U, tObj.Co, tObj.Id, FileImportSched.LoggingDescription, "Tax", "TCode", tObj.Tcode, tObj.StartDate.ToShortDateString()));
                return true;
            }
            else
            {
                AddError(SFileImportLogItem.ItemAction.U, tObj.Id, tObj.Co, $"Tax: {tObj.Tcode}", tObj.Errors);
                return false;
            }
        }

        /// <summary>
        /// Same flow as SaveTax, but the values come from an ETax built by the caller, and the
        /// match test also requires equal RelatedEETax and RelatedERTax.
        /// </summary>
        public bool SaveLocalTax(string co, string id, ETax taxObj, DateTime startDate) 
        {
            ETax existingTax = ETax.GetTax(co, id, taxObj.Tcode, startDate);

            if (existingTax != null && existingTax.IsExistingEntity)
            {
                if (existingTax.Exemptions.ToDouble() == taxObj.Exemptions.ToDouble() && existingTax.Exemptions2.ToDouble() == taxObj.Exemptions2.ToDouble() &&
                    existingTax.Exemptions3.ToDouble() == taxObj.Exemptions3.ToDouble() && existingTax.TaxCredits.ToDouble() == taxObj.TaxCredits.ToDouble() && existingTax.AddlIncome.ToDouble() == taxObj.AddlIncome.ToDouble() &&
                    existingTax.AddlDeductions.ToDouble() == taxObj.AddlDeductions.ToDouble() && existingTax.OverrideTaxCalc.ToBool() == taxObj.OverrideTaxCalc.ToBool() &&
                    existingTax.AdditionalAmount.ToDouble() == taxObj.AdditionalAmount.ToDouble() && existingTax.AdditionalPercentage.ToDouble() == taxObj.AdditionalPercentage.ToDouble() 
                    && existingTax.FilingStatus == taxObj.FilingStatus && existingTax.RelatedEETax == taxObj.RelatedEETax && existingTax.RelatedERTax == taxObj.RelatedERTax)
                {
                    return true;
                }

                if (existingTax.EndDate.ToShortDate() > startDate &&
                    existingTax.StartDate.ToShortDate() < startDate)
                {
                    existingTax.EndDate = startDate.AddDays(-1).ToShortDateString();
                    // This Save is not inside a try/catch, so an exception from it leaves the
                    // method; a false return is logged and stops before the new row is made.
                    if (existingTax.Save())
                        AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.E, existingTax.Co, existingTax.Id, FileImportSched.LoggingDescription, "Tax", "TCode", existingTax.Tcode, existingTax.EndDate.ToShortDateString()));
                    else
                    {
                        AddError(SFileImportLogItem.ItemAction.E, existingTax.Id, existingTax.Co, $"Tax: {existingTax.Tcode}", existingTax.Errors);
                        return false;
                    }
                }

            }

            var tObj = ETax.CreateEntity();

            tObj.Co = co;
            tObj.Id = id;
            tObj.StartDate = startDate.ToShortDateString();
            tObj.Tcode = taxObj.Tcode;
            tObj.FilingStatus = taxObj.FilingStatus;
            // The caller's strings are copied as they are, with no conversion or check here.
            tObj.Exemptions = taxObj.Exemptions;
            tObj.Exemptions2 = taxObj.Exemptions2;
            tObj.OverrideTaxCalc = taxObj.OverrideTaxCalc;
            tObj.AdditionalAmount = taxObj.AdditionalAmount;
            tObj.AdditionalPercentage = taxObj.AdditionalPercentage;
            tObj.RelatedEETax = taxObj.RelatedEETax;
            tObj.RelatedERTax = taxObj.RelatedERTax;
            // A failed save logs the entity's errors under the new row's code and returns false.
            if (tObj.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.U, tObj.Co, tObj.Id, FileImportSched.LoggingDescription, "Tax", "TCode", tObj.Tcode, tObj.StartDate.ToShortDateString()));
                return true;
            }
            else
            {
                AddError(SFileImportLogItem.ItemAction.U, tObj.Id, tObj.Co, $"Tax: {tObj.Tcode}", tObj.Errors);
                return false;
            }
        }

        /// <summary>
        /// Forwards "N/A" as the filing status and zero for all three exemption counts.
        /// </summary>
        public bool SaveRelatedTaxes(string co, string id, string tcode, string taxType, DateTime startDate)
        {
            return SaveRelatedTaxes(co, id, tcode, "N/A", 0, 0, 0, taxType, startDate);
        }

        /// <summary>
        /// For each code related to tcode at startDate whose TaxType equals taxType, adds or
        /// replaces the employee's row. A failure on one code is logged and the loop goes on with
        /// the next, so the result is false if any save in the loop failed.
        /// </summary>
        public bool SaveRelatedTaxes(string co, string id, string tcode, string filingStatus, decimal exemptions, decimal exemptions2, decimal exemptions3, string taxType, DateTime startDate)
        {
            var success = true;
            // Fetched once before the loop, so each related code is matched against the employee's
            // rows in memory rather than by a lookup per code.
            var taxes = ETax.GetAllTaxes(co, id, startDate);
            var taxCode = STaxCodes.GetByPrimaryKey(tcode);
            var relatedTaxCodes = taxCode.GetRelatedTaxes(startDate.ToShortDateString());

            foreach (var relatedTax in relatedTaxCodes)
            {
                // Codes of any other type are skipped without a log entry.
                if (relatedTax.TaxType != taxType)
                {
                    continue;
                }

                // A code is skipped, unlogged, when it has no detail record at startDate.
                var taxDetail = STaxCodeDetails.GetByTCode(relatedTax.Tcode, startDate.ToShortDateString());
                if (taxDetail == null || !taxDetail.IsExistingEntity)
                {
                    continue;
                }
                // Fallback filing status for this code, used when the given status does not apply
                // to it.
                var filingStatusDefault = taxDetail.DefaultFilingStatus();
                // The status the new row gets below, which the existing setup is compared with.
                var savedFilingStatus = taxDetail.TakesFilingStatus(filingStatus) ? filingStatus : filingStatusDefault;

                // Keyed on Company.Co; a code with no stored company setup at startDate gets no
                // employee row.
                var companyTax = CTax.GetByTCode(Company.Co,taxDetail.Tcode, startDate);
                if (companyTax == null || !companyTax.IsExistingEntity)
                {
                    continue;
                }

                // Take(1) before SingleOrDefault yields the first matching row or null, so several
                // rows with the same code do not throw.
                var existingTax = taxes.Where(t => t.Tcode == taxDetail.Tcode).Take(1).SingleOrDefault();

                if (existingTax != null && existingTax.IsExistingEntity)
                {
                    // Only these three values decide the match here; the other settings of the
                    // existing row are not compared.
                    if (existingTax.Exemptions.ToDecimal() == exemptions && existingTax.Exemptions2.ToDecimal() == exemptions2
                        && existingTax.FilingStatus == savedFilingStatus)
                    {
                        continue;
                    }

                    // Same strict-interior rule as in SaveTax. Here a failure only sets success to
                    // false, and the new row for this code is still created below.
                    if (existingTax.EndDate.ToShortDate() > startDate &&
                        existingTax.StartDate.ToShortDate() < startDate)
                    {
                        existingTax.EndDate = startDate.AddDays(-1).ToShortDateString();
                        try
                        {
                            if (existingTax.Save())
                                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.E, existingTax.Co, existingTax.Id, FileImportSched.LoggingDescription, "Tax", "TCode", existingTax.Tcode, existingTax.EndDate.ToShortDateString()));
                            else
                            {
                                AddError(SFileImportLogItem.ItemAction.E, existingTax.Id, existingTax.Co, $"Tax: {existingTax.Tcode}", existingTax.Errors);
                                success = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            existingTax.Errors.Insert(0, "Error updating end date on existing tax. Error: " + ex.Message);
                            AddError(SFileImportLogItem.ItemAction.E, existingTax.Id, existingTax.Co, $"Tax: {existingTax.Tcode}", existingTax.Errors);
                            success = false;
                        }
                    }

                }

                // New rows are made both for codes with no stored row and for codes whose values
                // differed.
                var tObj = ETax.CreateEntity();

                tObj.Co = co;
                tObj.Id = id;
                tObj.StartDate = startDate.ToShortDateString();
                tObj.Tcode = taxDetail.Tcode;
                // Exemption counts are written only where the detail record flags the code as
                // using them, so a code without the flag gets none even when nonzero counts were
                // passed.
                if (taxDetail.UseExemptions1.ToBool())
                {
                    tObj.Exemptions = exemptions.ToString();
                }

                if (taxDetail.UseExemptions2.ToBool())
                {
                    tObj.Exemptions2 = exemptions2.ToString();
                }

                // The given status is assigned first so the entity can judge it; an invalid one is
                // replaced by the code's default, which is how "N/A" from the short overload is
                // handled unless the entity accepts it.
                tObj.FilingStatus = filingStatus;
                if (!tObj.IsValidFilingStatus())
                {
                    tObj.FilingStatus = filingStatusDefault;
                }
                // Each code is saved on its own, so earlier codes stay written when a later one
                // fails.
                if (tObj.Save())
                {
                    AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.U, tObj.Co, tObj.Id, FileImportSched.LoggingDescription, "Tax", "TCode", tObj.Tcode, tObj.StartDate.ToShortDateString()));
                }
                else
                {
                    AddError(SFileImportLogItem.ItemAction.U, tObj.Id, tObj.Co, $"Tax: {tObj.Tcode}", tObj.Errors);
                    success = false;
                }

            }

            // Also true when no related code matched taxType, since nothing was attempted.
            return success;
        }

        /// <summary>
        /// Same steps as SaveTax, but the new row also receives Exemptions3, TaxCredits, AddlIncome
        /// and AddlDeductions, so every value in the match test is written.
        /// </summary>
        public bool SavePendingTax(string co, string id, string tcode, string filingStatus, decimal exemptions, decimal exemptions2, decimal exemptions3, decimal taxcredits, decimal additionalIncome, decimal addlDeductions, bool overrideTaxCalc, decimal additionalAmount, decimal additionalPercentage, DateTime startDate)
        {

            ETax existingTax = ETax.GetTax(co, id, tcode, startDate);

            if (existingTax != null && existingTax.IsExistingEntity)
            {
                if (existingTax.Exemptions.ToDecimal() == exemptions && existingTax.Exemptions2.ToDecimal() == exemptions2 &&
                    existingTax.Exemptions3.ToDecimal() == exemptions3 && existingTax.TaxCredits.ToDecimal() == taxcredits && existingTax.AddlIncome.ToDecimal() == additionalIncome &&
                    existingTax.AddlDeductions.ToDecimal() == addlDeductions && existingTax.OverrideTaxCalc.ToBool() == overrideTaxCalc &&
                    existingTax.AdditionalAmount.ToDecimal() == additionalAmount && existingTax.AdditionalPercentage.ToDecimal() == additionalPercentage && existingTax.FilingStatus == filingStatus)
                {
                    return true;
                }

                // Same closing rule: with a row of 01/01 to 12/31 and startDate 03/15, EndDate
                // becomes 03/14.
                if (existingTax.EndDate.ToShortDate() > startDate &&
                    existingTax.StartDate.ToShortDate() < startDate)
                {
                    existingTax.EndDate = startDate.AddDays(-1).ToShortDateString();
                    try
                    {
                        if (existingTax.Save())
                            AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.E, existingTax.Co, existingTax.Id, FileImportSched.LoggingDescription, "Tax", "TCode", existingTax.Tcode, existingTax.EndDate.ToShortDateString()));
                        else
                        {
                            AddError(SFileImportLogItem.ItemAction.E, existingTax.Id, existingTax.Co, $"Tax: {existingTax.Tcode}", existingTax.Errors);
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        existingTax.Errors.Insert(0, "Error updating end date on existing tax. Error: " + ex.Message);
                        AddError(SFileImportLogItem.ItemAction.E, existingTax.Id, existingTax.Co, $"Tax: {existingTax.Tcode}", existingTax.Errors);
                        return false;
                    }
                }

            }

            // Every argument is copied below, so a later import with the same values matches this
            // row and writes nothing.
            var tObj = ETax.CreateEntity();

            tObj.Co = co;
            tObj.Id = id;
            tObj.StartDate = startDate.ToShortDateString();
            tObj.Tcode = tcode;
            tObj.FilingStatus = filingStatus;
            tObj.Exemptions = exemptions.ToString();
            tObj.Exemptions2 = exemptions2.ToString();
            tObj.Exemptions3 = exemptions3.ToString();
            tObj.TaxCredits = taxcredits.ToString();
            tObj.AddlIncome = additionalIncome.ToString();
            tObj.AddlDeductions = addlDeductions.ToString();
            tObj.OverrideTaxCalc = overrideTaxCalc.ToString();
            tObj.AdditionalAmount = additionalAmount.ToString();
            tObj.AdditionalPercentage = additionalPercentage.ToString();
            if (tObj.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.U, tObj.Co, tObj.Id, FileImportSched.LoggingDescription, "Tax", "TCode", tObj.Tcode, tObj.StartDate.ToShortDateString()));
                return true;
            }
            else
            {
                AddError(SFileImportLogItem.ItemAction.U, tObj.Id, tObj.Co, $"Tax: {tObj.Tcode}", tObj.Errors);
                return false;
            }
        }

        /// <summary>
        /// Uses SaveLocalTax's value source and match test, copies the full field set as
        /// SavePendingTax does, and guards the end-date save with try/catch like SaveTax.
        /// </summary>
        public bool SavePendingLocalTax(string co, string id, ETax taxObj, DateTime startDate)
        {
            ETax existingTax = ETax.GetTax(co, id, taxObj.Tcode, startDate);

            if (existingTax != null && existingTax.IsExistingEntity)
            {
                if (existingTax.Exemptions.ToDouble() == taxObj.Exemptions.ToDouble() && existingTax.Exemptions2.ToDouble() == taxObj.Exemptions2.ToDouble() &&
                    existingTax.Exemptions3.ToDouble() == taxObj.Exemptions3.ToDouble() && existingTax.TaxCredits.ToDouble() == taxObj.TaxCredits.ToDouble() && existingTax.AddlIncome.ToDouble() == taxObj.AddlIncome.ToDouble() &&
                    existingTax.AddlDeductions.ToDouble() == taxObj.AddlDeductions.ToDouble() && existingTax.OverrideTaxCalc.ToBool() == taxObj.OverrideTaxCalc.ToBool() &&
                    existingTax.AdditionalAmount.ToDouble() == taxObj.AdditionalAmount.ToDouble() && existingTax.AdditionalPercentage.ToDouble() == taxObj.AdditionalPercentage.ToDouble()
                    && existingTax.FilingStatus == taxObj.FilingStatus && existingTax.RelatedEETax == taxObj.RelatedEETax && existingTax.RelatedERTax == taxObj.RelatedERTax)
                {
                    return true;
                }

                // Closed only when startDate falls strictly inside the stored row's range.
                if (existingTax.EndDate.ToShortDate() > startDate &&
                    existingTax.StartDate.ToShortDate() < startDate)
                {
                    existingTax.EndDate = startDate.AddDays(-1).ToShortDateString();
                    try
                    {
                        if (existingTax.Save())
                            AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.E, existingTax.Co, existingTax.Id, FileImportSched.LoggingDescription, "Tax", "TCode", existingTax.Tcode, existingTax.EndDate.ToShortDateString()));
                        else
                        {
                            AddError(SFileImportLogItem.ItemAction.E, existingTax.Id, existingTax.Co, $"Tax: {existingTax.Tcode}", existingTax.Errors);
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        existingTax.Errors.Insert(0, "Error updating end date on existing tax. Error: " + ex.Message);
                        AddError(SFileImportLogItem.ItemAction.E, existingTax.Id, existingTax.Co, $"Tax: {existingTax.Tcode}", existingTax.Errors);
                        return false;
                    }
                }

            }

            var tObj = ETax.CreateEntity();

            tObj.Co = co;
            tObj.Id = id;
            tObj.StartDate = startDate.ToShortDateString();
            tObj.Tcode = taxObj.Tcode;
            tObj.FilingStatus = taxObj.FilingStatus;
            // The caller's strings are copied unconverted, including the two related-tax fields.
            tObj.Exemptions = taxObj.Exemptions;
            tObj.Exemptions2 = taxObj.Exemptions2;
            tObj.Exemptions3 = taxObj.Exemptions3;
            tObj.TaxCredits = taxObj.TaxCredits;
            tObj.AddlIncome = taxObj.AddlIncome;
            tObj.AddlDeductions = taxObj.AddlDeductions;
            tObj.OverrideTaxCalc = taxObj.OverrideTaxCalc;
            tObj.AdditionalAmount = taxObj.AdditionalAmount;
            tObj.AdditionalPercentage = taxObj.AdditionalPercentage;
            tObj.RelatedEETax = taxObj.RelatedEETax;
            tObj.RelatedERTax = taxObj.RelatedERTax;
            if (tObj.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.U, tObj.Co, tObj.Id, FileImportSched.LoggingDescription, "Tax", "TCode", tObj.Tcode, tObj.StartDate.ToShortDateString()));
                return true;
            }
            else
            {
                AddError(SFileImportLogItem.ItemAction.U, tObj.Id, tObj.Co, $"Tax: {tObj.Tcode}", tObj.Errors);
                return false;
            }
        }

        /// <summary>
        /// Forwards "N/A" and zero exemptions to the eight-argument SavePendingRelatedTaxes,
        /// passing two exemption values where SaveRelatedTaxes' short form passes three.
        /// </summary>
        public bool SavePendingRelatedTaxes(string co, string id, string tcode, string taxType, DateTime startDate)
        {
            return SavePendingRelatedTaxes(co, id, tcode, "N/A", 0, 0, taxType, startDate);
        }
    }
}
