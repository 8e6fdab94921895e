using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSSQL;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's employee tax codes.
    /// </summary>
    public class M3_ETax : M3EntityBase<M3_ETax, ETax>
    {
        /// <summary>
        /// The company tax rows that the company's PSD taxes need in ReadyPay (see M3_CTax): one
        /// for each PSD tax whose M3 code some employee has, under its ReadyPay code and dates,
        /// unless the company has it already.
        /// </summary>
        public static List<RPEntityBase> CheckForPSDTaxes(string remoteCo, string co)
        {
            var used = CommonDataProvider.Instance.GetDataTable($"SELECT DISTINCT Filing FROM {M3TableName} WHERE Co = @co COLLATE NOCASE", new Hashtable { { "co", remoteCo } }, false, ConnectionName)
                .Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()).ToList();
            var list = new List<RPEntityBase>();
            foreach (var map in M3_CTax.GetPSDConversionMaps(remoteCo).Where(m => used.Contains(m.M3Code) && CTax.GetByPrimaryKey(co, m.RPCode).IsNewEntity))
            {
                var tax = new CTax();
                tax.SetProperty("Co", co);
                tax.SetProperty(nameof(CTax.DBFieldName.Filing), map.RPCode);
                tax.SetProperty(nameof(CTax.DBFieldName.StartDate), map.StartDate);
                tax.SetProperty(nameof(CTax.DBFieldName.EndDate), map.EndDate);
                list.Add(tax);
            }
            return list;
        }
    }
}
