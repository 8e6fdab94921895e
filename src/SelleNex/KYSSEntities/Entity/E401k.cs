/*
 * Supplies the 401k entity's name and its LastChange field name as constants.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's 401k setup.
    /// </summary>
    public class E401k : RPEntityBase
    {
        public enum DBFieldName
        {
            LastChange
        }

        public static string GetEntityName()
        {
            // nameof makes the returned name follow any rename of the class.
            return nameof(E401k);
        }
    }
}
