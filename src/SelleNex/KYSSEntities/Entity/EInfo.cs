using System.Collections;
using System.Linq;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee of a company, by company code and employee id.
    /// </summary>
    public class EInfo : RPEntityBase
    {
        public enum DBFieldName
        {
            GUID
        }

        public string Co { get; set; }
        public string Id { get; set; }
        public string Guidfield { get; set; }

        public static EInfo GetByPrimaryKey(string co, string id)
        {
            return GetList<EInfo>("Co = @co COLLATE NOCASE AND Id = @id", new Hashtable { { "co", co }, { "id", id } }).FirstOrDefault() ?? new EInfo();
        }
    }
}
