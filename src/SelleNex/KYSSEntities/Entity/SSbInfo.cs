using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A service bureau (SB group): its name, contact details and the address its notifications
    /// are sent from.
    /// </summary>
    public class SSbInfo : RPEntityBase
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ContactEmail { get; set; }
        public string Phone { get; set; }
        public string NotificationEmail { get; set; }

        public static List<SSbInfo> GetList()
        {
            return GetList<SSbInfo>(null, new Hashtable());
        }

        public static SSbInfo GetByPrimaryKey(string id)
        {
            return GetByColumn<SSbInfo>(nameof(Id), id);
        }
    }
}
