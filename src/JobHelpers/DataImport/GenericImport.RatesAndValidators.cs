/*
 * Saves rate records during a generic import and checks imported field values against company
 * setup. One rate helper closes an existing rate so it ends the day before a new rate starts, and
 * the other saves a new rate. Both log an info item when the save works, log an error when it
 * fails, and return the save result. The nested Validators class holds the import instance and a
 * company name for messages. Each check returns true when it accepts a value; when it rejects one,
 * it records an error through the import instance and returns false. Most checks accept an empty
 * string, so a required field also needs IsNotBlank.
 */
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Transactions;
using System.Web;

using Microsoft.VisualBasic;

namespace SelleNex.JobProcessors.JobHelpers.DataImport
{
    public partial class GenericImport : DataImportFileBase
    {
        public GenericImport() { }

        private string m_PreprocessEndDate = string.Empty;
        private List<string> m_ItemCodesForImport = new List<string>();
        private List<string> m_IDsForImport = new List<string>();

        /// <summary>
        /// Closes an existing rate so it ends before the new rate takes over, then saves it. It
        /// returns false only when the save fails, and the entity's own errors are logged at that
        /// point.
        /// </summary>
        private bool ERateEndDateExisting(ERate existingEntity, ERate newEntity)
        {
            bool bSuccess = true;
            // The end date is the new rate's start date minus one day, stored as a short date
            // string. For example, a new rate starting on the 15th ends the existing rate on the
            // 14th, and a start on the 1st rolls back to the last day of the previous month.
            existingEntity.EndDate = newEntity.StartDate.ToDate().AddDays(-1d).ToShortDateString();
            // If the existing rate started on or after the new rate's start, the computed end date
            // falls before its own start. Moving the start to the end date leaves a one-day record
            // instead of a reversed range. For example, if both rates start on the 15th, the
            // existing rate becomes the 14th to the 14th.
            if (existingEntity.EndDate.ToDate() < existingEntity.StartDate.ToDate())
            {
                existingEntity.StartDate = existingEntity.EndDate;
            }
            if (existingEntity.Save())
            {
                // The update log entry shows rate and salary joined as "rate/salary" and records
                // the new end date.
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Update, existingEntity.Co, existingEntity.Id, FileImportSched.LoggingDescription, existingEntity.RateCode, "Rate/Salary", string.Format("{0}/{1}", existingEntity.Rate, existingEntity.Salary), existingEntity.EndDate.ToShortDateString()));
            }
            else
            {
                AddError(SFileImportLogItem.ItemAction.Update, existingEntity.Id, existingEntity.Co, existingEntity.RateCode, existingEntity.Errors, "");
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Saves a rate with no earlier record to close. The log entry carries the start date
        /// instead of an end date.
        /// </summary>
        private bool ERateAddNew(ERate newEntity)
        {
            bool bSuccess = true;
            if (newEntity.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Add, newEntity.Co, newEntity.Id, FileImportSched.LoggingDescription, newEntity.RateCode, "Rate/Salary", string.Format("{0}/{1}", newEntity.Rate, newEntity.Salary), newEntity.StartDate.ToShortDateString()));
            }
            else
            {
                AddError(SFileImportLogItem.ItemAction.Add, newEntity.Id, newEntity.Co, newEntity.RateCode, newEntity.Errors, "");
                bSuccess = false;
            }
            return bSuccess;
        }

        #region Validation

        public partial class Validators
        {
            /// <summary>
            /// Import instance whose AddError receives every rejection message from these checks.
            /// </summary>
            GenericImport m_gi;
            /// <summary>
            /// Used only inside error messages; lookups use the co argument or the lists passed in.
            /// If it is never set, string.Format prints a null here as an empty string.
            /// </summary>
            public string currentCompany { get; set; }

            public Validators(GenericImport genericImportInstance)
            {
                m_gi = genericImportInstance;
            }

            /// <summary>
            /// Looks up the employee by company and formatted ID; a blank value is rejected before
            /// any lookup.
            /// </summary>
            public bool EmployeeId(string val, string co)
            {
                if (val.Trim() == "")
                {
                    m_gi.AddError("Id cannot be blank.");
                    return false;
                }
                // Strips all spaces, then left-pads with spaces to six characters to match the
                // stored key. For example, "12 3" becomes "123" and then "   123". IDs of six or
                // more characters are not padded.
                string paddedId = val.Replace(" ", "").PadLeft(6, ' ');
                EInfo e = EInfo.GetByPrimaryKey(co, paddedId);
                // A null result or an entity still flagged as new both count as not found.
                if (e == null || e.IsNewEntity)
                {
                    m_gi.AddError(string.Format("Employee does not exist on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Checks SSN format and existence. The lookup always uses the hyphenated form, while
            /// the length check uses the value as typed.
            /// </summary>
            public bool EmployeeSSN(string val, string co)
            {
                if (val.Trim() == "")
                {
                    m_gi.AddError(string.Format("SSN cannot be blank company ({0}).", currentCompany));
                    return false;
                }

                string paddedId = val;
                if (!paddedId.Contains("-"))
                {
                    // Adds hyphens when none are present: "123456789" becomes "123-456789" and
                    // then "123-45-6789". A short value makes Insert throw, and the exception is
                    // swallowed; for example, "1234" stops at "123-4". The length check below then
                    // rejects such values.
                    try { paddedId = paddedId.Insert(3, "-"); paddedId = paddedId.Insert(6, "-"); } catch { }                    
                }

                // Only the length is tested: 11 characters if any hyphen is present, otherwise 9.
                // Digits and hyphen positions are not checked.
                if (val.Contains("-"))
                {                    
                    if (val.Length != 11)
                    {
                        m_gi.AddError(string.Format("SSN must be 9 digits in length on company ({0}): {1}.", currentCompany, val));
                        return false;
                    }
                }
                else if (val.Length != 9)
                {
                    m_gi.AddError(string.Format("SSN must be 9 digits in length on company ({0}): {1}.", currentCompany, val));
                    return false;
                }

                // Single quotes are doubled so the value stays inside the quoted literal of this
                // text filter.
                string ssnWhere = "ssn = '" + paddedId.Replace("'", "''") + "'";                
                int iCount = EInfo.GetEmployeeCountBySQLFilter(co, ssnWhere);
                // Any count above zero passes, so several employees sharing one SSN are still
                // accepted.
                if (iCount == 0)
                {
                    m_gi.AddError(string.Format("Employee does not exist on company ({0}): {1}.", currentCompany, paddedId));
                    return false;
                }
                return true;
            }
            
            /// <summary>
            /// Null or empty fails; a value made only of spaces passes.
            /// </summary>
            public bool IsNotBlank(string field, string val)
            {
                if (string.IsNullOrEmpty(val))
                {
                    m_gi.AddError(string.Format("Field '{0}' cannot be blank on company ({1}).", field, currentCompany));
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Empty passes. A value exactly at the limit passes, and one character more fails; for
            /// example, with a limit of 10, an 11-character value is rejected.
            /// </summary>
            public bool StringLength(string field, string val, int iLength)
            {
                if (val != string.Empty)
                {
                    if (val.Length > iLength)
                    {
                        m_gi.AddError(string.Format("Value '{0}' for '{1}' cannot be more than {2} characters on company ({3}).", val, field, iLength, currentCompany));
                        return false;
                    }
                    else return true;
                }
                return true;
            }
            
            public bool IsBoolean(string field, string val)
            {
                // The match is exact and case-sensitive, so "true", "yes" or "Y" are rejected
                // while "True", "Yes" and "1" pass.
                if ((val != string.Empty) && (val != "0") && (val != "1") && (val != "True") && (val != "False") && (val != "Yes") && (val != "No"))
                {
                    m_gi.AddError(string.Format("Value '{0}' for '{1}' is not a valid boolean value (True/False, Yes/No). Must be '1' (True), '0' (False), 'True', 'False', 'Yes', or 'No' on company ({2}).", val, field, currentCompany));
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Empty passes; otherwise the value must parse and fall within the allowed range.
            /// </summary>
            public bool IsValidDate(string field, string val)
            {
                bool bSuccess = true;
                if (val != string.Empty)
                {
                    try
                    {
                        // Parsing uses the current culture, so the same text can mean a different
                        // day on another locale.
                        DateTime d = DateTime.Parse(val);
                        // Both bounds are midnight. A value on the last allowed day with a time of
                        // day after midnight is therefore above the upper bound and fails.
                        if ((d < new DateTime(1900, 1, 1)) | (d > new DateTime(2100, 12, 31)))
                        {
                            m_gi.AddError(string.Format("Value '{0}' for '{1}' is not a valid date in ReadyPay. Must be between 1/1/1900 and 12/31/2100 on company ({2}).", val, field, currentCompany));
                            return false;
                        }
                        else return true;
                    }
                    catch
                    {
                        // Any parse exception is turned into a single "not a valid date" error.
                        m_gi.AddError(string.Format("Value '{0}' for '{1}' is not a valid date on company ({2}).", val, field, currentCompany));
                        return false;
                    }
                }
                return bSuccess;
            }

            public bool IsNumber(string field, string val)
            {
                // Uses Visual Basic's IsNumeric, which accepts more forms than plain digits, such
                // as leading signs and decimals. Empty passes.
                if ((val != string.Empty) && (!Information.IsNumeric(val)))
                {
                    m_gi.AddError(string.Format("Value '{0}' for '{1}' is not a valid number on company ({2}).", val, field, currentCompany));
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Cost-center checks share one pattern: empty passes, and otherwise at least one entry
            /// in the supplied company list must match the value through EqualsIgnoreCase. The
            /// caller loads and passes the list, so the check makes no database call.
            /// </summary>
            public bool CC1(string val, List<CDept1> CC1s)
            {
                if (val != string.Empty)
                {
                    if (CC1s.Where(t => t.Cc1.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("CC1 not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Same pattern as CC1, matched on the second cost-center code.
            /// </summary>
            public bool CC2(string val, List<CDept2> CC2s)
            {
                if (val != string.Empty)
                {
                    if (CC2s.Where(t => t.Cc2.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("CC2 not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Same pattern, matched on the third cost-center code.
            /// </summary>
            public bool CC3(string val, List<CDept3> CC3s)
            {
                if (val != string.Empty)
                {
                    if (CC3s.Where(t => t.Cc3.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("CC3 not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Same pattern, matched on the fourth cost-center code.
            /// </summary>
            public bool CC4(string val, List<CDept4> CC4s)
            {
                if (val != string.Empty)
                {
                    if (CC4s.Where(t => t.Cc4.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("CC4 not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Same pattern, matched on the fifth cost-center code.
            /// </summary>
            public bool CC5(string val, List<CDept5> CC5s)
            {
                if (val != string.Empty)
                {
                    if (CC5s.Where(t => t.Cc5.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("CC5 not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Matches the value against each accrual entry's Bcode.
            /// </summary>
            public bool Accrual(string val, List<CAccr> AccrualCodes)
            {
                if (val != string.Empty)
                {
                    if (AccrualCodes.Where(t => t.Bcode.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("Accrual Code not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Matches the value against the agency Id rather than a separate code field.
            /// </summary>
            public bool Agency(string val, List<CAgency> Agencies)
            {
                if (val != string.Empty)
                {
                    if (Agencies.Where(t => t.Id.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("Agency not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            public bool AmountCode(string val)
            {
                // Checks against a fixed set instead of a company list. Null and empty pass, and
                // the three allowed codes are compared through EqualsIgnoreCase.
                if (!string.IsNullOrEmpty(val) && (!val.EqualsIgnoreCase("%")) && (!val.EqualsIgnoreCase("Flat")) && (!val.EqualsIgnoreCase("Flat-")))
                {
                    m_gi.AddError(string.Format("Invalid amount code on company ({0}): {1}. Use '%', 'Flat', 'Flat-', or blank.", currentCompany, val));
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Matches the value against the calc code list supplied by the caller.
            /// </summary>
            public bool CalcCode(string val, List<CCalcCodes> CalcCodes)
            {
                if (val != string.Empty)
                {
                    if (CalcCodes.Where(t => t.Code.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("Calc Code not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            public bool CheckAttribute(string val, List<CCheckAttribute> CheckAttributes)
            {
                if (val != string.Empty)
                {
                    // A check attribute is matched on its PayType field.
                    if (CheckAttributes.Where(t => t.PayType.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("Check Attribute not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            public bool Deduction(string val, List<CDed> CompanyDeductions)
            {
                if (val != string.Empty)
                {
                    // Matches the value against each company deduction's Dcode.
                    if (CompanyDeductions.Where(t => t.Dcode.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("Deduction not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            public bool DisabilityCode(string val)
            {
                // Fixed set of four disability codes, compared through EqualsIgnoreCase; null and
                // empty pass.
                if (!string.IsNullOrEmpty(val) && (!val.EqualsIgnoreCase("Not Indicated")) && (!val.EqualsIgnoreCase("Not Disabled")) && (!val.EqualsIgnoreCase("Disabled")) && (!val.EqualsIgnoreCase("Severely Disabled"))) 
                {
                    m_gi.AddError(string.Format("Invalid Disability code on company ({0}): {1}. Use 'Not Indicated', 'Not Disabled', 'Disabled', or 'Severely Disabled'.", currentCompany, val));
                    return false;
                }
                return true;
            }

            public bool Earning(string val, List<CEarn> Earnings)
            {
                if (val != string.Empty)
                {
                    // Matches the value against each company earning's Ecode.
                    if (Earnings.Where(t => t.Ecode.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("Earning not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            public bool EEOClass(string val, List<CEEOClass> EEOClasses)
            {
                if (val != string.Empty)
                {
                    // Matches the value against the company's EEO class list.
                    if (EEOClasses.Where(t => t.EeoClass.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("EEO Class not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            public bool EmployeeType(string val, List<CEmpType> EmployeeTypes)
            {
                if (val != string.Empty)
                {
                    // Matches the value against the company's employee type list.
                    if (EmployeeTypes.Where(t => t.EmpType.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("Employee Type not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            public bool EventCode(string val, List<CEventCodes> EventCodes)
            {
                if (val != string.Empty)
                {
                    // Matches the value against the company's event code list.
                    if (EventCodes.Where(t => t.EventCode.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("Event Code not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Unlike most checks, this one has no blank shortcut. The tax code must resolve to an
            /// existing tax before the filing status can be tested, and an empty status passes only
            /// if that tax lists an empty status as valid.
            /// </summary>
            public bool FilingStatus(string val, string tcode, List<CTax> Taxes)
            {
                // Takes the first tax whose Tcode matches; any later duplicates are ignored.
                CTax t = Taxes.Where(item => item.Tcode.EqualsIgnoreCase(tcode)).FirstOrDefault();
                // A tax entity that is not yet stored is treated the same as a missing one, giving
                // the "Tax not found" error.
                if ((t != null) && (t.IsExistingEntity))
                {
                    // The status must appear in that tax's own list of valid statuses, compared
                    // ordinally without regard to case.
                    if (t.ValidFilingStatuses().Contains(val, StringComparer.OrdinalIgnoreCase)) return true;
                    m_gi.AddError(string.Format("Filing status not valid for company ({0}) tax code {1}: {2}.", currentCompany, tcode, val));
                    return false;
                }
                m_gi.AddError(string.Format("Tax not found on company ({0}): {1}.", currentCompany, tcode));
                return false;
            }

            public bool Frequency(string val, List<CFreq> Freqs)
            {
                if (val != string.Empty)
                {
                    // Matches the value against each entry's Frequency field.
                    if (Freqs.Where(t => t.Frequency.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("Frequency not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            public bool InsurancePlan(string val, List<CInsPlan> InsPlans)
            {
                if (val != string.Empty)
                {
                    // Matches the value against each insurance plan's Icode.
                    if (InsPlans.Where(t => t.Icode.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("Insurance Plan not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            public bool JobCode(string val, List<CJob> JobCodes)
            {
                if (val != string.Empty)
                {
                    // Matches the value against the company's job code list.
                    if (JobCodes.Where(t => t.JobCode.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("Job Code not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            public bool PayGrade(string val, List<CPayGrades> Paygrades)
            {
                if (val != string.Empty)
                {
                    // Matches the value against the company's pay grade list.
                    if (Paygrades.Where(t => t.PayGrade.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("Pay Grade not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            public bool PayGroup(string val, List<CPayGroups> PayGroups)
            {
                if (val != string.Empty)
                {
                    // Matches the value against each entry's Paygroup field.
                    if (PayGroups.Where(t => t.Paygroup.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("Pay Group not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            public bool PositionCode(string val, List<CPosition> PositionCodes)
            {
                if (val != string.Empty)
                {
                    // Matches the value against the company's position code list.
                    if (PositionCodes.Where(t => t.PositionCode.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("Position Code not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Empty passes; otherwise the value must match a rate code supplied by the caller.
            /// </summary>
            public bool RateCode(string val, List<CRateCodes> RateCodes)
            {
                if (val != string.Empty)
                {
                    if (RateCodes.Where(t => t.RateCode.EqualsIgnoreCase(val)).Count() > 0) return true;
                    m_gi.AddError(string.Format("Rate Code not found on company ({0}): {1}.", currentCompany, val));
                    return false;
                }
                return true;
            }
        }

        #endregion // validation
    }
}
