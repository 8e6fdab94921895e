/*
 * Names the TestName column in DBFieldName and returns the class name, taken by nameof, as the
 * entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's test code.
    /// </summary>
    public class CTestCodes : RPEntityBase
    {
        public enum DBFieldName
        {
            TestName
        }

        public static string GetEntityName()
        {
            return nameof(CTestCodes);
        }
    }
}
