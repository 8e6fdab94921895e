using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's union and whether it offers health insurance to its members.
    /// </summary>
    public class CUnions : RPEntityBase
    {
        public enum DBFieldName
        {
            UnionCode
        }

        public string Co { get; set; }
        public string UnionCode { get; set; }
        public string HealthInsuranceOffered { get; set; }

        public static string GetEntityName()
        {
            return nameof(CUnions);
        }

        public static List<CUnions> GetUnions(string co)
        {
            return GetList<CUnions>("Co = @co COLLATE NOCASE", new Hashtable { { "co", co } });
        }
    }
}
