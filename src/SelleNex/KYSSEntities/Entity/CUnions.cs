namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's union code.
    /// </summary>
    public class CUnions : RPEntityBase
    {
        public enum DBFieldName
        {
            UnionCode
        }

        public static string GetEntityName()
        {
            return nameof(CUnions);
        }
    }
}
