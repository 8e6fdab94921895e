/*
 * Gives the company ethnicity entity a fixed entity name and names its EthnicType column through
 * DBFieldName.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's ethnicity type.
    /// </summary>
    public class CEthnicity : RPEntityBase
    {
        public enum DBFieldName
        {
            EthnicType
        }

        public static string GetEntityName()
        {
            return nameof(CEthnicity);
        }
    }
}
