/*
 * Lists GroupName as this entity's column name and returns the class name, from nameof, as its
 * entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's journal entry.
    /// </summary>
    public class CJEntries : RPEntityBase
    {
        public enum DBFieldName
        {
            GroupName
        }

        public static string GetEntityName()
        {
            return nameof(CJEntries);
        }
    }
}
