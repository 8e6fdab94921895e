/*
 * Runs the FutureChangesUtility pass and copies each log entry it returns into this job's log,
 * between start and finish messages.
 */
using System.Collections.Generic;
using System.Diagnostics;

using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.JobProcessors.JobHelpers;

namespace SelleNex.JobProcessors.Processors
{
    public class FutureChanges : JobProcessorBase
    {
        public override string JobClassName { get { return "FutureChanges.Net"; } }

        protected override bool PerformTask()
        {
            LogTask(new JobLoggerUtility("Starting FutureChange Processing", JobLoggerUtility.ProgressLogLevel.Information));

            FutureChangesUtility fcUtil = new FutureChangesUtility();
            List<JobLoggerUtility> results = fcUtil.Process();

            foreach (JobLoggerUtility r in results)
            {
                LogTask(r);
            }

            LogTask(new JobLoggerUtility("Finished FutureChange Processing", JobLoggerUtility.ProgressLogLevel.Information));
            // Reports success whatever levels the returned entries carry, errors included.
            return true;
        }

    }
}
