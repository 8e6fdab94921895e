using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A member of a company's aggregated ALE group, as its 1094-C lists it: the member company
    /// (CompanyCode), its name and EIN.
    /// </summary>
    public class CAffordableCareActALEMembers : RPEntityBase
    {
        public string Co { get; set; }
        public string CompanyCode { get; set; }
        public string Name { get; set; }
        public string EIN { get; set; }

        /// <summary>
        /// The company's group members, in the order they were entered.
        /// </summary>
        public static List<CAffordableCareActALEMembers> GetMembers(string co)
        {
            return GetList<CAffordableCareActALEMembers>("Co = @co COLLATE NOCASE", new Hashtable { { "co", co } });
        }
    }
}
