using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A user of the service bureau; Co ties a company's own users to it.
    /// </summary>
    public class SUsers : RPEntityBase
    {
        public enum DBFieldName
        {
            Company,
            Title
        }

        public string UserName { get; set; }
        public string Email { get; set; }
        public string UserType { get; set; }
        public string Co { get; set; }

        public static List<SUsers> GetList()
        {
            return GetList<SUsers>(null, new Hashtable());
        }

        public static SUsers GetByPrimaryKey(string userName)
        {
            return GetByColumn<SUsers>(nameof(UserName), userName);
        }
    }
}
