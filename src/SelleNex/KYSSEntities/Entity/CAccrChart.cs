using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One step of an accrual's chart: from MinimumService months of service, its carry-over
    /// maximum.
    /// </summary>
    public class CAccrChart : RPEntityBase
    {
        public enum DBFieldName
        {
            Factor,
            NumberOfMonths
        }

        public string Co { get; set; }
        public string Bcode { get; set; }

        /// <summary>
        /// The months of service from which the step applies (column NumberOfMonths).
        /// </summary>
        [NotMapped]
        public string MinimumService
        {
            get => GetPropertySafe(DBFieldName.NumberOfMonths.ToString());
            set => SetProperty(DBFieldName.NumberOfMonths.ToString(), value);
        }

        public string CarryOverMaximum { get; set; }

        /// <summary>
        /// The accrual's chart in ascending minimum-service order.
        /// </summary>
        public static List<CAccrChart> GetList(string co, string bcode)
        {
            return GetList<CAccrChart>("Co = @co COLLATE NOCASE AND Bcode = @bcode COLLATE NOCASE", new Hashtable { { "co", co }, { "bcode", bcode } })
                .OrderBy(c => c.MinimumService.ToInt()).ToList();
        }

        public static string GetEntityName()
        {
            return nameof(CAccrChart);
        }
    }
}
