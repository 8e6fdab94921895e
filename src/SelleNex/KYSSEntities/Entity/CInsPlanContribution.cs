using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The employer's monthly contribution to an insurance plan for employees from MinAge on; Employee is the contribution to the employee-only premium.
    /// </summary>
    public class CInsPlanContribution : RPEntityBase
    {
        public string Co { get; set; }
        public string InsPlanID { get; set; }
        public string MinAge { get; set; }
        public string Employee { get; set; }

        public static List<CInsPlanContribution> GetList(string co, string insPlanId)
        {
            return GetList<CInsPlanContribution>("Co = @co COLLATE NOCASE AND InsPlanID = @plan", new Hashtable { { "co", co }, { "plan", insPlanId } });
        }
    }
}
