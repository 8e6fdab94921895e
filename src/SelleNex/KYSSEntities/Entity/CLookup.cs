namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's report lookup code.
    /// </summary>
    public class CLookup : RPEntityBase
    {
        public enum DBFieldName
        {
            Type
        }

        public static string GetEntityName()
        {
            return nameof(CLookup);
        }
    }
}
