using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// Whether a service bureau (SBGroupID, "0" for the default) may send messages of a Type
    /// ("SMS").
    /// </summary>
    public class SMessageProvider : RPEntityBase
    {
        public string SBGroupID { get; set; }
        public string Type { get; set; }
        public string Enabled { get; set; }

        public static List<SMessageProvider> GetList()
        {
            return GetList<SMessageProvider>(null, new Hashtable());
        }
    }
}
