/*
 * Names the Guid column in DBFieldName and gives the class name, from nameof, as the entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's picture.
    /// </summary>
    public class EPicture : RPEntityBase
    {
        public enum DBFieldName
        {
            Guid
        }

        public static string GetEntityName()
        {
            return nameof(EPicture);
        }
    }
}
