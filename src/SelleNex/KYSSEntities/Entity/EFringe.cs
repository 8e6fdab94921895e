using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's fringe and the dates it runs.
    /// </summary>
    public class EFringe : RPEntityBase
    {
        public enum DBFieldName
        {
            ChkDescription,
            FringeCode
        }

        public string Co { get; set; }
        public string Id { get; set; }

        /// <summary>
        /// The fringe earning code (column FringeCode).
        /// </summary>
        [NotMapped]
        public string Ecode
        {
            get => GetPropertySafe(DBFieldName.FringeCode.ToString());
            set => SetProperty(DBFieldName.FringeCode.ToString(), value);
        }

        public string StartDate { get; set; }
        public string EndDate { get; set; }

        /// <summary>
        /// The employee's fringes that have not ended before the date.
        /// </summary>
        public static List<EFringe> GetFringes(string co, string id, DateTime date)
        {
            return GetList<EFringe>("Co = @co COLLATE NOCASE AND Id = @id COLLATE NOCASE", new Hashtable { { "co", co }, { "id", id } })
                .Where(i => string.IsNullOrEmpty(i.EndDate) || i.EndDate.ToDate() >= date).ToList();
        }

        public static string GetEntityName()
        {
            return nameof(EFringe);
        }
    }
}
