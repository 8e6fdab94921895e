namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's 401k match setting.
    /// </summary>
    public class C401kMatch : RPEntityBase
    {
        public enum DBFieldName
        {
            EffectivePeriodEnd
        }

        public static string GetEntityName()
        {
            return nameof(C401kMatch);
        }
    }
}
