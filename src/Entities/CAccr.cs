using System.Collections.Generic;
using System.Linq;

namespace Entities
{
    /// <summary>
    /// A company accrual (table CAccr).
    /// </summary>
    public class CAccr
    {
        public string co { get; set; }
        public string bcode { get; set; }

        /// <summary>
        /// The accrual that the excess over the maximum goes to.
        /// </summary>
        public string transferExcessBenefitCode { get; set; }

        /// <summary>
        /// The accrual that an ended accrual's balance goes to ("Lv Balance" or its own code keeps it).
        /// </summary>
        public string EndingBalanceBehavior { get; set; }

        /// <summary>
        /// The company's other accruals that this one transfers to or that transfer to this one.
        /// </summary>
        public List<CAccr> GetTransfers(ReadyPayContext db)
        {
            return db.CAccr.Where(a => a.co == co && a.bcode != bcode
                && (a.bcode == transferExcessBenefitCode || a.bcode == EndingBalanceBehavior || a.transferExcessBenefitCode == bcode || a.EndingBalanceBehavior == bcode)).ToList();
        }
    }
}
