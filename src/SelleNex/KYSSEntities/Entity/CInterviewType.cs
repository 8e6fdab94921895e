/*
 * Names the Type column in DBFieldName, and GetEntityName returns the class name through nameof,
 * so renaming the class changes it too.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's interview type.
    /// </summary>
    public class CInterviewType : RPEntityBase
    {
        public enum DBFieldName
        {
            Type
        }

        public static string GetEntityName()
        {
            return nameof(CInterviewType);
        }
    }
}
