/*
 * Holds one month's counts, two flags and a text value in ALEMonthlyInfo, beside an empty
 * CompanyACAFormHelper partial.
 */
using Entities;

namespace SelleNex.JobProcessors.JobHelpers
{
    public partial class CompanyACAFormHelper
    {
    }

    public class ALEMonthlyInfo
    {
        /// <summary>
        /// Nothing here checks the range; any int is accepted.
        /// </summary>
        public int month { get; set; }
        public long count { get; set; }
        public long ftecount { get; set; }
        public bool offeredMinEssentialCoverage { get; set; }
        public bool aggregatedGroupIndicator { get; set; }
        public string section4980HTransitionRelief { get; set; }
    }
}
