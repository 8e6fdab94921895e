using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A user of the service bureau.
    /// </summary>
    public class SUsers : RPEntityBase
    {
        public string UserName { get; set; }

        public static List<SUsers> GetList()
        {
            return GetList<SUsers>(null, new Hashtable());
        }
    }
}
