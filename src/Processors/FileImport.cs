/*
 * Scans every file import type and its schedules, and for each schedule whose import time has
 * come, queues a separate DataImport.Net job. Each queued job carries that schedule's ID as its
 * FileImportID property. No importing happens here: the queued job is run by the DataImport
 * processor, whose JobClassName equals JOBCLASS. A failed queue is only logged as a warning, and
 * the task returns true.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.JobProcessors.JobHelpers.DataImport;

namespace SelleNex.JobProcessors.Processors
{
    public class FileImport : JobProcessorBase
    {
        private const string JOBCLASS = "DataImport.Net";

        public enum JobProps 
        { 
            IntegrationType 
        }

        public override string JobClassName { get { return "FileImport.Net"; } }

        protected override bool PerformTask()
        {
            List<SFileImportType> typeList = SFileImportType.GetList();
            foreach (SFileImportType ft in typeList)
            {
                LogTask(string.Format("Processing Import File Type: {0}", ft.Code), JobLoggerUtility.ProgressLogLevel.Information);

                List<SFileImportSchedule> schedList = SFileImportSchedule.GetListByImportType(ft.SFileImportTypeID, true);
                foreach (SFileImportSchedule fis in schedList)
                {
                    if (fis.IsTimeForImport(true))
                    {
                        LogTask($"Processing Import Files:", JobLoggerUtility.ProgressLogLevel.Information);
                        // props is the same Hashtable as JobProperties, not a copy, so each queued
                        // job receives this job's properties with FileImportID set to the current
                        // schedule's ID. The Remove is needed because Hashtable.Add throws when
                        // the key already exists, e.g. on the second due schedule.
                        Hashtable props = JobProperties;
                        if (props.ContainsKey(DataImport.JobProps.FileImportID.ToString()))
                        {
                            props.Remove(DataImport.JobProps.FileImportID.ToString());
                        }

                        props.Add(DataImport.JobProps.FileImportID.ToString(), fis.SFileImportScheduleID);

                        LogTask($"Queuing JobClass: {JOBCLASS}", JobLoggerUtility.ProgressLogLevel.Information);
                        SJob importJob = SJob.QueueJob("", JOBCLASS, props, "", "active");
                        if (importJob !=null && importJob.IsExistingEntity)
                        {
                            LogTask(string.Format("Job: {0}", importJob.Job), JobLoggerUtility.ProgressLogLevel.Information);
                        }
                        else
                        {
                            LogTask(string.Format("Failed to queue JobClass {0} for company {1}.", JOBCLASS, fis.currentCompany), JobLoggerUtility.ProgressLogLevel.Warning);
                        }
                    }
                }

            }            
            return true;
        }


    }
}
