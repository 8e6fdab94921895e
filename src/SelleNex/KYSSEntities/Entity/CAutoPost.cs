/*
 * Gives the company autoPost entity a fixed entity name and names its Code and Type columns
 * through DBFieldName.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's autoPost.
    /// </summary>
    public class CAutoPost : RPEntityBase
    {
        public enum DBFieldName
        {
            Code,
            Type
        }

        public static string GetEntityName()
        {
            return nameof(CAutoPost);
        }
    }
}
