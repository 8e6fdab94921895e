namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's dependent.
    /// </summary>
    public class EDep : RPEntityBase
    {
        public enum DBFieldName
        {
            BankName,
            EmployeeGuid
        }

        public static string GetEntityName()
        {
            return nameof(EDep);
        }
    }
}
