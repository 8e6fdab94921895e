namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's tax filing setting.
    /// </summary>
    public class CTaxFiling : RPEntityBase
    {
        public enum DBFieldName
        {
            DBA
        }

        public static string GetEntityName()
        {
            return nameof(CTaxFiling);
        }
    }
}
