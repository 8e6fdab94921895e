namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's job code.
    /// </summary>
    public class CJob : RPEntityBase
    {
        public enum DBFieldName
        {
            JobCode
        }

        public static string GetEntityName()
        {
            return nameof(CJob);
        }
    }
}
