namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's pay grade.
    /// </summary>
    public class CPayGrades : RPEntityBase
    {
        public enum DBFieldName
        {
            PayLevel
        }

        public static string GetEntityName()
        {
            return nameof(CPayGrades);
        }
    }
}
