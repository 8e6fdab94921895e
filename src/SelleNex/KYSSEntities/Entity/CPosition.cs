namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's position.
    /// </summary>
    public class CPosition : RPEntityBase
    {
        public enum DBFieldName
        {
            Position
        }

        public static string GetEntityName()
        {
            return nameof(CPosition);
        }
    }
}
