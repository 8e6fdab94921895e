using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The employment type an employee had from its start to its end date.
    /// </summary>
    public class EInfoEmpTypeHistory : RPEntityBase
    {
        public string Co { get; set; }
        public string Id { get; set; }
        public string EmpType { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }

        public static List<EInfoEmpTypeHistory> GetList(string co, string id)
        {
            return GetList<EInfoEmpTypeHistory>("Co = @co COLLATE NOCASE AND Id = @id", new Hashtable { { "co", co }, { "id", id } });
        }
    }
}
