using System.Collections;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;

namespace SelleNex.KYSSSQL.Reports
{
    /// <summary>
    /// A stored report and its run properties (a props block). The report engine of the
    /// product runs it as a queued RunReport job.
    /// </summary>
    public class RReport : RPEntityBase
    {
        public const string RunReportJobClass = "RunReport";

        #region Properties

        public string ReportID { get; set; }
        public string Props { get; set; }
        public string PhysicalReportID { get; set; }
        public string LastChangeUser { get; set; }

        public RReportProperties ReportProperties { get; } = new RReportProperties();

        #endregion Properties

        #region Methods

        public static RReport GetByPrimaryKey(string reportId)
        {
            return GetByColumn<RReport>(nameof(ReportID), reportId);
        }

        public static RReport GetByIdentityField(string reportId)
        {
            var report = GetByColumn<RReport>(nameof(ReportID), reportId);
            report.ReportProperties.CompanyList = (string)StringUtility.UnpackPropertiesBlockToHashtable(report.Props)[nameof(RReportProperties.CompanyList)] ?? "";
            return report;
        }

        /// <summary>
        /// Queues the report's run for the company, else for the CompanyList, and returns the job;
        /// null, with Errors saying why, when the report does not exist or has no company to run
        /// for. The additional props block is added to the job's props.
        /// </summary>
        public SJob RunScheduledReport(CInfo company, SReportSchedule schedule, string additionalProps, string topCreator)
        {
            if (IsNewEntity)
            {
                Errors.Add("The report to run does not exist.");
                return null;
            }
            var companyList = company != null ? company.Co : ReportProperties.CompanyList;
            if (string.IsNullOrEmpty(companyList))
            {
                Errors.Add($"No company to run report {ReportID} for.");
                return null;
            }

            var props = StringUtility.UnpackPropertiesBlockToHashtable(Props);
            foreach (DictionaryEntry item in StringUtility.UnpackPropertiesBlockToHashtable(additionalProps))
            {
                props[item.Key] = item.Value;
            }
            props[nameof(ReportID)] = ReportID;
            props[nameof(RReportProperties.CompanyList)] = companyList;
            props[nameof(SReportSchedule.Schedule)] = schedule.Schedule;
            props["TopCreator"] = topCreator;
            return SJob.QueueJob(company?.Co ?? "", RunReportJobClass, props, "", "active");
        }

        #endregion Methods
    }

    /// <summary>
    /// The run properties of a report that the scheduler sets.
    /// </summary>
    public class RReportProperties
    {
        public string CompanyList { get; set; }
    }
}
