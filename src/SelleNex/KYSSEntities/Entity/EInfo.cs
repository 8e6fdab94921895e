using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee of a company, by company code and employee id.
    /// </summary>
    public class EInfo : RPEntityBase
    {
        #region Properties

        public enum DBFieldName
        {
            GUID,
            Photo,
            Suffix
        }

        public string Co { get; set; }
        public string Id { get; set; }
        public string Guidfield { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string HireDate { get; set; }
        public string EmpStatus { get; set; }
        public string Seasonal { get; set; }
        public string Rate { get; set; }
        public string LastChange { get; set; }
        public string LastChangeUser { get; set; }

        #endregion Properties

        #region Methods

        public static string GetEntityName()
        {
            return nameof(EInfo);
        }

        public static EInfo GetByPrimaryKey(string co, string id)
        {
            return GetList<EInfo>("Co = @co COLLATE NOCASE AND Id = @id", new Hashtable { { "co", co }, { "id", id } }).FirstOrDefault() ?? new EInfo();
        }

        public static List<EInfo> GetEmployees(string co)
        {
            return GetList<EInfo>("Co = @co COLLATE NOCASE", new Hashtable { { "co", co } }, "Id");
        }

        public static EInfo GetEmployee(string co, string id)
        {
            return GetByPrimaryKey(co, id);
        }

        #endregion Methods
    }
}
