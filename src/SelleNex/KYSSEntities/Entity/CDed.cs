namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's deduction.
    /// </summary>
    public class CDed : RPEntityBase
    {
        public enum DBFieldName
        {
            DedCode
        }

        public static string GetEntityName()
        {
            return nameof(CDed);
        }
    }
}
