namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's tax filing configuration.
    /// </summary>
    public class CTaxFilingConfig : RPEntityBase
    {
        public enum DBFieldName
        {
            EIN
        }

        public static string GetEntityName()
        {
            return nameof(CTaxFilingConfig);
        }
    }
}
