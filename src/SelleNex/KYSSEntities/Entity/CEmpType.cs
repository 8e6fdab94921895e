using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee type of a company.
    /// </summary>
    public class CEmpType : RPEntityBase
    {
        public enum DBFieldName
        {
            EmployeeType
        }

        #region Properties

        public string Co { get; set; }
        public string EmpType { get; set; }
        public string BaseEmpType { get; set; }

        #endregion Properties

        #region Methods

        public static List<CEmpType> GetList(string co)
        {
            return GetList<CEmpType>("Co = @co", new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CEmpType);
        }

        #endregion Methods
    }
}
