namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's employee status.
    /// </summary>
    public class CEmpStatus : RPEntityBase
    {
        public enum DBFieldName
        {
            EmpStatus
        }

        public static string GetEntityName()
        {
            return nameof(CEmpStatus);
        }
    }
}
