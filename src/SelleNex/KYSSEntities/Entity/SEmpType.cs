using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A base employment type of the system (FT, PT, …): whether it is full time and its ACA type.
    /// </summary>
    public class SEmpType : RPEntityBase
    {
        public string EmpTypeCode { get; set; }
        public string IsFullTime { get; set; }
        public string AcaType { get; set; }

        public static List<SEmpType> GetList()
        {
            return GetList<SEmpType>("", new Hashtable());
        }
    }
}
