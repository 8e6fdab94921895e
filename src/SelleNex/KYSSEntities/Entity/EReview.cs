/*
 * Names the Barcode and LastChange columns in DBFieldName and returns the class name, via nameof,
 * as the entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's review.
    /// </summary>
    public class EReview : RPEntityBase
    {
        public enum DBFieldName
        {
            Barcode,
            LastChange
        }

        public static string GetEntityName()
        {
            return nameof(EReview);
        }
    }
}
