/*
 * Maps a company's employee type row onto the shared entity base. It exposes the EmployeeType
 * column as EmpType, along with its base type.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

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

        /// <summary>
        /// The employee type code (column EmployeeType).
        /// </summary>
        [NotMapped]
        public string EmpType
        {
            // EmpType reads and writes the base value stored under "EmployeeType"; NotMapped keeps
            // it from being treated as a separate column.
            get => GetPropertySafe(DBFieldName.EmployeeType.ToString());
            set => SetProperty(DBFieldName.EmployeeType.ToString(), value);
        }

        public string BaseEmpType { get; set; }

        #endregion Properties

        #region Methods

        public static List<CEmpType> GetList(string co)
        {
            // Co is compared without COLLATE NOCASE, so the column's default collation applies.
            return GetList<CEmpType>("Co = @co", new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CEmpType);
        }

        #endregion Methods
    }
}
