/*
 * Names the Transfercode column in DBFieldName and returns the class name, taken by nameof, as the
 * entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's transfer.
    /// </summary>
    public class CTransfer : RPEntityBase
    {
        public enum DBFieldName
        {
            Transfercode
        }

        public static string GetEntityName()
        {
            return nameof(CTransfer);
        }
    }
}
