namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's direct deposit.
    /// </summary>
    public class EDirDep : RPEntityBase
    {
        public enum DBFieldName
        {
            Id,
            Priority
        }

        public static string GetEntityName()
        {
            return nameof(EDirDep);
        }
    }
}
