using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's employee status and its type (A active, T terminated, R retired).
    /// </summary>
    public class CEmpStatus : RPEntityBase
    {
        public enum DBFieldName
        {
            EmpStatus
        }

        public string Co { get; set; }

        /// <summary>
        /// The status code (column EmpStatus).
        /// </summary>
        [NotMapped]
        public string Status
        {
            get => GetPropertySafe(DBFieldName.EmpStatus.ToString());
            set => SetProperty(DBFieldName.EmpStatus.ToString(), value);
        }

        public string StatusType { get; set; }

        public static string GetEntityName()
        {
            return nameof(CEmpStatus);
        }

        public static List<CEmpStatus> GetList(string co)
        {
            return GetList<CEmpStatus>("Co = @co COLLATE NOCASE", new Hashtable { { "co", co } });
        }
    }
}
