using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's service.
    /// </summary>
    public class CService : RPEntityBase
    {
        public enum DBFieldName
        {
            Service,
            ServiceGroup
        }

        public static string GetEntityName()
        {
            return nameof(CService);
        }

        public static List<CService> GetByCompany(string co)
        {
            return GetList<CService>("Co = @co COLLATE NOCASE", new Hashtable { { "co", co } });
        }
    }
}
