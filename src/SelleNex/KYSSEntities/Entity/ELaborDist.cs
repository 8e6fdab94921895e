using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's labor distribution line of pay history.
    /// </summary>
    public class ELaborDist : RPEntityBase
    {
        public enum DBFieldName
        {
            FringeCode
        }

        public static string GetEntityName()
        {
            return nameof(ELaborDist);
        }

        /// <summary>
        /// Splits the company's taxCode lines into taxCode and taxCodeHI as
        /// EPayHistDetail.SplitMedicare does.
        /// </summary>
        public static List<RPEntityBase> ConvertMEDHi(string co, string taxCode, string taxCodeHI)
        {
            return EPayHistDetail.SplitMedicare<ELaborDist>(co, taxCode, taxCodeHI);
        }
    }
}
