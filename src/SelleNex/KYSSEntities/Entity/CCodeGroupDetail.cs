namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's code group detail.
    /// </summary>
    public class CCodeGroupDetail : RPEntityBase
    {
        public enum DBFieldName
        {
            Company,
            OptionValue
        }

        public static string GetEntityName()
        {
            return nameof(CCodeGroupDetail);
        }
    }
}
