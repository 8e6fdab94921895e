/*
 * Adds a direct deposit record during an import. A new entry for 100 percent first closes every
 * other active 100 percent entry for the same company and id on the day before its start date. Any
 * other entry instead takes the next sequence number. Each failure is logged, and the method
 * returns false but keeps going.
 */
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SelleNex.JobProcessors.JobHelpers.DataImport
{
    public partial class GenericImport : DataImportFileBase
    {
        #region PR Process Records
        private bool EDirDepAddNew(EDirDep newEntity)
        {
            bool processSuccess = true;
            // Only a deposit of exactly 100 with the code "%" takes this path; a 100 with any
            // other code gets a normal sequence.
            if (newEntity.Amount.ToDecimal() == 100M && newEntity.AmountCode.EqualsIgnoreCase("%"))
            {
                newEntity.Sequence = 99.ToString();

                // The active entries are read as of the new start date and narrowed to the other
                // 100 percent entries, which the new one replaces.
                List<EDirDep> remainder = EDirDep.GetActiveList(newEntity.Co, newEntity.Id, newEntity.StartDate.ToShortDateString())
                                             .Where(t => t.Amount.ToDecimal() == 100M && t.AmountCode.EqualsIgnoreCase("%"))
                                             .ToList();
                foreach (EDirDep enttity in remainder)
                {
                    DateTime sDate = newEntity.StartDate.ToDate().AddDays(-1);

                    // If the new entry starts on day D, each old entry ends on day D minus one. If
                    // an old entry starts after that day, its start is moved back to it too, so
                    // its start never falls after its end.
                    if (sDate < Convert.ToDateTime(enttity.StartDate))
                    {
                        enttity.StartDate = sDate.ToString();
                    }

                    enttity.EndDate = sDate.ToString();
                    try
                    {
                        if (!enttity.Save())
                        {
                            AddError(SFileImportLogItem.ItemAction.Modify, enttity.Id, enttity.Co,
                                $"{enttity.Account}/{enttity.Transit}", enttity.Errors);
                            // A failed save does not stop the loop, and the new entry is still
                            // saved below.
                            processSuccess = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        enttity.Errors.Insert(0, ex.Message);
                        AddError(SFileImportLogItem.ItemAction.Modify, enttity.Id, enttity.Co,
                            $"{enttity.Account}/{enttity.Transit}", enttity.Errors);
                        processSuccess = false;
                    }
                }
            }
            else
            {
                // Gets the next sequence number for this company, id and start date.
                newEntity.Sequence = EDirDep.GetNextSequence(newEntity.Co, newEntity.Id, newEntity.StartDate.ToShortDateString()).ToString();
            }
            // The new entry is saved even if closing an old entry failed, so the result can be
            // false while the new entry still exists.
            if (newEntity.Save())
            {
                AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.Add, newEntity.Co, newEntity.Id, FileImportSched.LoggingDescription,
                                 $"{newEntity.Account}/{newEntity.Transit}",
                                 "Amount", $"{newEntity.Amount}{newEntity.AmountCode}",
                                 newEntity.StartDate.ToShortDateString()));
            }
            else
            {
                AddError(SFileImportLogItem.ItemAction.Add, newEntity.Id, newEntity.Co,
                    $"{newEntity.Account}/{newEntity.Transit}", newEntity.Errors);

                processSuccess = false;
            }
            return processSuccess;
        }

        /// <summary>
        /// Make any special pre-process changes here
        /// </summary>
        private bool EInfoPreprocess(List<string> ids, List<string> itemCodes, string endDate)
        {
            // Returns true without changing anything.
            bool processSuccess = true;
            return processSuccess;
        }

        #endregion
    }
}
