/*
 * Finds job processor types in the Processors namespace of the running assembly and instantiates
 * them by reflection, either one by name or all of them.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using SelleNex.JobProcessors.JobHelpers;

namespace SelleNex.JobProcessors
{
    public class JobProcessorFactory
    {
        public static JobProcessorBase CreateJobProcessor(string jobClass)
        {
            JobLoggerUtility.LogEvent(null, EventLogEntryType.Information, "Looking for JobProcessor: " + jobClass);

            var asm = Assembly.GetExecutingAssembly();

            // The name match ignores case, and the first matching type is used.
            var jobItem = asm.GetTypes().FirstOrDefault(a => a.Namespace == "SelleNex.JobProcessors.Processors" && a.Name.ToLower() == jobClass.ToLower());

            if (jobItem == null)
            {
                return null;
            }

            // The result is null when the type does not derive from JobProcessorBase.
            return System.Activator.CreateInstance(jobItem) as JobProcessorBase;
        }

        public static List<JobProcessorBase> GetProcessors()
        {
            var asm = Assembly.GetExecutingAssembly();

            // Every type in the namespace is instantiated, so each must have a public
            // parameterless constructor.
            var list = asm.GetTypes().Where(a => a.Namespace == "SelleNex.JobProcessors.Processors").ToList();

            var processors = new List<JobProcessorBase>();


            foreach (var item in list)
            {
                var proc = System.Activator.CreateInstance(item) as JobProcessorBase;
                processors.Add(proc);
            }


            return processors;
        }
    }
}
