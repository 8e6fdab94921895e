using System;
using System.Collections;
using SelleNex.KYSSEntities.Utility;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One queued job: its class, its company, its packed properties and its state.
    /// </summary>
    public class SJob : RPEntityBase
    {
        #region Properties

        public string Job { get; set; }
        public string Co { get; set; }
        public string JobClass { get; set; }
        public string Props { get; set; }
        public string State { get; set; }
        public string ResultCode { get; set; }

        /// <summary>
        /// The job that must be done before this one runs, or a comma list of jobs that all must
        /// be; empty for none.
        /// </summary>
        public string PredecessorJob { get; set; }

        #endregion Properties

        #region Methods

        public static SJob GetByIdentityField(string job)
        {
            return GetByColumn<SJob>(nameof(Job), job);
        }

        /// <summary>
        /// Stores a new job with a new id, its properties packed, behind its predecessor ("" for
        /// none) and in the given state, and returns it.
        /// </summary>
        public static SJob QueueJob(string co, string jobClass, Hashtable props, string predecessorJobId, string state)
        {
            var job = new SJob
            {
                Job = Guid.NewGuid().ToString(),
                Co = co,
                JobClass = jobClass,
                Props = StringUtility.PackPropertiesBlockToHashtable(props),
                PredecessorJob = predecessorJobId ?? "",
                State = state
            };
            job.Save();
            return job;
        }

        #endregion Methods
    }
}
