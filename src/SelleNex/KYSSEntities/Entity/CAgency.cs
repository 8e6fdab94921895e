namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's agency.
    /// </summary>
    public class CAgency : RPEntityBase
    {
        public enum DBFieldName
        {
            Agency,
            State
        }

        public static string GetEntityName()
        {
            return nameof(CAgency);
        }
    }
}
