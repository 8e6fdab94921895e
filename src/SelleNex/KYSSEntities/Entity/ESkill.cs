/*
 * Names the Skillcode column in DBFieldName and gives the class name, from nameof, as the entity
 * name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's skill.
    /// </summary>
    public class ESkill : RPEntityBase
    {
        public enum DBFieldName
        {
            Skillcode
        }

        public static string GetEntityName()
        {
            return nameof(ESkill);
        }
    }
}
