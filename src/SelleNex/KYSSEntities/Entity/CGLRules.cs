/*
 * Names this entity's LaborDistRule column in DBFieldName and returns the class name, taken by
 * nameof, as the entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's GL rules.
    /// </summary>
    public class CGLRules : RPEntityBase
    {
        public enum DBFieldName
        {
            LaborDistRule
        }

        public static string GetEntityName()
        {
            return nameof(CGLRules);
        }
    }
}
