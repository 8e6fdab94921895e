namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's workers comp rate.
    /// </summary>
    public class CWCRates : RPEntityBase
    {
        public enum DBFieldName
        {
            RateTableId,
            State
        }

        public static string GetEntityName()
        {
            return nameof(CWCRates);
        }
    }
}
