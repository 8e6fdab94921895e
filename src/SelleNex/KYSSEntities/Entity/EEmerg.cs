namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's emergency contact.
    /// </summary>
    public class EEmerg : RPEntityBase
    {
        public enum DBFieldName
        {
            EmpContact,
            Priority
        }

        public static string GetEntityName()
        {
            return nameof(EEmerg);
        }
    }
}
