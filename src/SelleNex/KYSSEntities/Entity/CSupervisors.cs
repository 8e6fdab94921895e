/*
 * Names the Supervisor column in DBFieldName and returns the class name, taken by nameof, as the
 * entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's supervisor.
    /// </summary>
    public class CSupervisors : RPEntityBase
    {
        public enum DBFieldName
        {
            Supervisor
        }

        public static string GetEntityName()
        {
            return nameof(CSupervisors);
        }
    }
}
