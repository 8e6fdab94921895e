/*
 * Holds the progress, error and warning log text of one job, keyed by Job, with a lookup by that
 * key and a factory.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The logs a finished job leaves.
    /// </summary>
    public class SJobResults : RPEntityBase
    {
        public string Job { get; set; }
        public string ProgressLog { get; set; }
        public string ErrorLog { get; set; }
        public string WarningLog { get; set; }

        /// <summary>
        /// Looks the row up by its Job column.
        /// </summary>
        public static SJobResults GetByPrimaryKey(string job)
        {
            return GetByColumn<SJobResults>(nameof(Job), job);
        }

        /// <summary>
        /// isNew doesn't change the result: a new, empty entity is returned either way.
        /// </summary>
        public static SJobResults CreateEntity(bool isNew)
        {
            return new SJobResults();
        }
    }
}
