namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's frequency code.
    /// </summary>
    public class CFreq : RPEntityBase
    {
        public enum DBFieldName
        {
            FreqCode
        }

        public static string GetEntityName()
        {
            return nameof(CFreq);
        }
    }
}
