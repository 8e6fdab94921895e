/*
 * Runs one scheduled file import. It reads the schedule ID from the job properties, loads the
 * matching SFileImportSchedule and its SFileImportType, hands the schedule and the current job
 * entity to GenericImport, and copies that importer's result entries into this job's log. A
 * missing ID or a failed lookup logs an error and ends the task with false before any import
 * starts.
 */
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.JobProcessors.JobHelpers;

using SelleNex.JobProcessors.JobHelpers.DataImport;

namespace SelleNex.JobProcessors.Processors
{
    public class DataImport : JobProcessorBase
    {
        public enum JobProps 
        { 
            FileImportID 
        }

        public override string JobClassName { get { return "DataImport.Net"; } }

        /// <summary>
        /// Returns true once ImportFiles has run, whatever log levels the importer's results carry.
        /// False comes only from the three checks before the import.
        /// </summary>
        protected override bool PerformTask()
        {
            string fileImportID = "";
            if (JobProperties.ContainsKey(JobProps.FileImportID.ToString()))
            {
                fileImportID = JobProperties[JobProps.FileImportID.ToString()].ToString();
            }

            if (string.IsNullOrEmpty(fileImportID))
            {
                LogTask("The FileImportID job property is empty or does not exist.", JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }

            SFileImportSchedule fImportSchedEntity = SFileImportSchedule.GetByPrimaryKey(fileImportID);
            if (fImportSchedEntity == null || fImportSchedEntity.IsNewEntity)
            {
                LogTask(string.Format("Failed to load the SFileImportSchedule entity by primary key value: {0}.", fileImportID), JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }

            // The import type is reached through the schedule's ColumnConfig, so the schedule must
            // load first. A missing type stops the job before GenericImport is built.
            SFileImportType fImportTypeEntity = SFileImportType.GetByPrimaryKey(fImportSchedEntity.ColumnConfig.ImportType.SFileImportTypeID);
            if (fImportTypeEntity == null || fImportTypeEntity.IsNewEntity)
            {
                LogTask(string.Format("Failed to load the SFileImportType entity by primary key value: {0}.", fImportSchedEntity.ColumnConfig.ImportType.SFileImportTypeID), JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }

            LogTask("***** Starting DataImport.Net Job *****", JobLoggerUtility.ProgressLogLevel.Information);
		    GenericImport fileImporter = new GenericImport();
            fileImporter.FileImportSched = fImportSchedEntity;
            fileImporter.JobEntity = this.JobEntity;
            fileImporter.ImportFiles();

            foreach (JobLoggerUtility r in fileImporter.Results)
            {
				LogTask(r);
			}
            LogTask("***** Completed DataImport.Net Job *****", JobLoggerUtility.ProgressLogLevel.Information);

            return true;
        }

    }
}
