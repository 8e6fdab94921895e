/*
 * Gives the company 401k source entity a fixed entity name and names its SourceCode column through
 * DBFieldName.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's 401k source.
    /// </summary>
    public class C401kSource : RPEntityBase
    {
        public enum DBFieldName
        {
            SourceCode
        }

        public static string GetEntityName()
        {
            return nameof(C401kSource);
        }
    }
}
