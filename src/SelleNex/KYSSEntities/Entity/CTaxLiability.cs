using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's tax liability line.
    /// </summary>
    public class CTaxLiability : RPEntityBase
    {
        public enum DBFieldName
        {
            CheckDate,
            TaxCode,
            WeekEnding
        }

        public static string GetEntityName()
        {
            return nameof(CTaxLiability);
        }

        /// <summary>
        /// Splits the company's taxCode lines into taxCode and taxCodeHI as
        /// EPayHistDetail.SplitMedicare does.
        /// </summary>
        public static List<RPEntityBase> ConvertMEDHi(string co, string taxCode, string taxCodeHI)
        {
            return EPayHistDetail.SplitMedicare<CTaxLiability>(co, taxCode, taxCodeHI);
        }
    }
}
