namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's employee type.
    /// </summary>
    public class CEmpType : RPEntityBase
    {
        public enum DBFieldName
        {
            EmployeeType
        }

        public static string GetEntityName()
        {
            return nameof(CEmpType);
        }
    }
}
