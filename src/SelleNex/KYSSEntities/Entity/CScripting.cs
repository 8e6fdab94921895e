/*
 * Names the Event column in DBFieldName and gives the class name, from nameof, as the entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's scripting.
    /// </summary>
    public class CScripting : RPEntityBase
    {
        public enum DBFieldName
        {
            Event
        }

        public static string GetEntityName()
        {
            return nameof(CScripting);
        }
    }
}
