using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's choices in the employee kiosk, such as receiving the ACA forms online
    /// (OnlineAcaForms) instead of on paper.
    /// </summary>
    public class EmployeeKioskElectionSettings : RPEntityBase
    {
        public string Co { get; set; }
        public string Id { get; set; }
        public string OnlineAcaForms { get; set; }

        public static List<EmployeeKioskElectionSettings> GetList(string co)
        {
            return GetList<EmployeeKioskElectionSettings>("Co = @co COLLATE NOCASE", new Hashtable { { "co", co } });
        }
    }
}
