/*
 * Holds a job's percent complete, message and state, all as strings, keyed by Job; GetByPrimaryKey
 * reads the row and CreateEntity makes a new one.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The transient status row of a running job.
    /// </summary>
    public class SJobStatus : RPEntityBase
    {
        public string Job { get; set; }
        public string PercentComplete { get; set; }
        public string MessageText { get; set; }
        public string State { get; set; }

        public static SJobStatus GetByPrimaryKey(string job)
        {
            return GetByColumn<SJobStatus>(nameof(Job), job);
        }

        /// <summary>
        /// isNew is ignored; every call returns a new, empty entity.
        /// </summary>
        public static SJobStatus CreateEntity(bool isNew)
        {
            return new SJobStatus();
        }
    }
}
