using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSSQL;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's company tax codes. M3 keeps a Pennsylvania local tax under one tax code with the
    /// political subdivision in PSDCode; ReadyPay has a tax code for each, named TaxCode-PSDCode.
    /// </summary>
    public class M3_CTax : M3EntityBase<M3_CTax, CTax>
    {
        /// <summary>
        /// The ReadyPay code of each of the company's PSD taxes over its dates.
        /// </summary>
        public static List<PSDConversionMap> GetPSDConversionMaps(string remoteCo)
        {
            var rows = CommonDataProvider.Instance.GetDataTable($"SELECT Filing, PSDCode, StartDate, EndDate FROM {M3TableName} WHERE Co = @co COLLATE NOCASE AND IFNULL(PSDCode, '') <> ''",
                new Hashtable { { "co", remoteCo } }, false, ConnectionName);
            return rows.Rows.Cast<DataRow>().Select(r => new PSDConversionMap
            {
                M3Code = r["Filing"].ToString(),
                RPCode = r["Filing"] + "-" + r["PSDCode"],
                StartDate = r["StartDate"].ToString(),
                EndDate = r["EndDate"].ToString()
            }).ToList();
        }
    }
}
