using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The monthly premium of an insurance plan for employees from MinAge on; Employee is the employee-only premium.
    /// </summary>
    public class CInsPlanRate : RPEntityBase
    {
        public enum DBFieldName
        {
            Description
        }

        public string Co { get; set; }
        public string InsPlanID { get; set; }
        public string MinAge { get; set; }
        public string Employee { get; set; }

        public static string GetEntityName()
        {
            return nameof(CInsPlanRate);
        }

        public static List<CInsPlanRate> GetList(string co, string insPlanId)
        {
            return GetList<CInsPlanRate>("Co = @co COLLATE NOCASE AND InsPlanID = @plan", new Hashtable { { "co", co }, { "plan", insPlanId } });
        }
    }
}
