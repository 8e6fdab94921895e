/*
 * Copies report definitions into a target company. Callers set Company plus TemplateCompany (or
 * M3Company) and LastChangeUser before calling. CopyReports checks both companies, then runs
 * CopyReportsFromTemplateCompany once per fixed folder label. CopyHardCodedAndCrystalReports
 * converts M3_ report nodes of M3Company that match the master list. Each copy saves a new TNode
 * with a fresh NodeID, then loads the source's RReport and RProperty, points them at the new ID,
 * marks them New and saves them; MRW reports also get their writer definition copied. All messages
 * collect in the shared Log, which both entry points return and nothing clears, so repeated calls
 * on one instance keep appending.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelleNex.KYSSEntities.Entity;
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.MillenniumEntity;
using SelleNex.KYSSSQL.Reports;

namespace SelleNex.JobProcessors.Import
{
    public class ReportCopyUtility
    {
        public ReportCopyUtility()
        {

            // Log must exist before any copy method runs, because every method adds to it without
            // a null check.
            Log = new List<ImportLogItem>();
        }

        public SelleNex.KYSSEntities.Entity.CInfo TemplateCompany { get; set; }
        public SelleNex.KYSSEntities.Entity.CInfo Company { get; set; }
        public SelleNex.KYSSEntities.MillenniumEntity.M3_CInfo M3Company { get; set; }
        public string LastChangeUser { get; set; }

        /// <summary>
        /// Shared by all methods on this instance; the returned list is this same object, not a
        /// copy.
        /// </summary>
        public List<ImportLogItem> Log { get; set; }

        /// <summary>
        /// Returns Log in both cases. Both checks run, and a single Error entry is written
        /// whichever company failed.
        /// </summary>
        public List<ImportLogItem> CopyReports()
        {
            bool ok = true;
            if (Company == null || Company.IsNewEntity || string.IsNullOrEmpty(Company.Guidfield))
            {
                ok = false;
            }

            if (TemplateCompany == null || TemplateCompany.IsNewEntity || string.IsNullOrEmpty(TemplateCompany.Guidfield))
            {
                ok = false;
            }

            if (!ok)
            {
                Log.Add(new ImportLogItem("Reports", "", "", "", "", "Unable to copy reports: invalid Co or Template Company provided",
                    JobLoggerUtility.ProgressLogLevel.Error));
                return Log;
            }
            Log.Add(new ImportLogItem("Reports", "", "", "", "", "Copying Reports from Template Company",
                    JobLoggerUtility.ProgressLogLevel.Information));

            // The seven folder labels are copied in this fixed order. The bool each call returns
            // is not checked.
            CopyReportsFromTemplateCompany(Company, TemplateCompany, "Every Payroll");
            CopyReportsFromTemplateCompany(Company, TemplateCompany, "First Payroll of Month");
            CopyReportsFromTemplateCompany(Company, TemplateCompany, "Last Payroll of Month");
            CopyReportsFromTemplateCompany(Company, TemplateCompany, "Last Payroll of Quarter");
            CopyReportsFromTemplateCompany(Company, TemplateCompany, "Next Payroll");
            CopyReportsFromTemplateCompany(Company, TemplateCompany, "First Payroll of Year");
            CopyReportsFromTemplateCompany(Company, TemplateCompany, "Last Payroll of Year");
            return Log;

           
        }

        /// <summary>
        /// Copies the template's reports in one folder to the target company, skipping any label
        /// that already exists there. It returns true on every path that completes.
        /// </summary>
        public bool CopyReportsFromTemplateCompany(SelleNex.KYSSEntities.Entity.CInfo company, SelleNex.KYSSEntities.Entity.CInfo templateCompany, string reportFolderLabel)
        {
            {
                // The folder label is passed in the ItemGuid position of the log entry.
                Log.Add(new ImportLogItem("Reports", reportFolderLabel, "","", "",
                    string.Format("Copying reports from {0}", reportFolderLabel),
                    JobLoggerUtility.ProgressLogLevel.Information));
                //If they don't exist select template reports to copy.
                int recCount = 0;
                List<SelleNex.KYSSEntities.Entity.TNode> reports = TNode.GetReportsByCompany(templateCompany.Co, reportFolderLabel);

                foreach (TNode report in reports)
                {
                    //don't replace TNode if it already exists
                    TNode newReport = TNode.GetReport(company.Co, reportFolderLabel, report.Label);
                    // Matching is by company, folder and label, so a report already present in the
                    // target keeps its own RReport, RProperty and writer rows, and running the
                    // copy again adds nothing.
                    if (newReport == null || newReport.IsNewEntity)
                    {
                        Log.Add(new ImportLogItem("Reports", reportFolderLabel, "","", "",
                            string.Format("Copying {0}", report.Label),
                            JobLoggerUtility.ProgressLogLevel.Information));
                        newReport = TNode.CreateEntity(true);
                        newReport.NodeID = Guid.NewGuid().ToString();
                        newReport.ContextID = company.Guidfield;
                        // ParentNodeID is taken unchanged from the template node, while ContextID
                        // ties the copy to the target company's Guidfield.
                        newReport.ParentNodeID = report.ParentNodeID;
                        newReport.NodeTypeID = report.NodeTypeID;
                        newReport.Label = report.Label;
                        newReport.Description = report.Description;
                        newReport.Sequence = report.Sequence;
                        newReport.LastChangeUser = LastChangeUser;
                        // The dependent rows are copied only after the node itself saved, so they
                        // never point at an unsaved NodeID.
                        if (newReport.Save())
                        {
                            recCount++;

                            // The template's RReport is loaded by the template NodeID, given the
                            // new ReportID, and marked New before saving under that ID. RProperty
                            // below follows the same pattern.
                            RReport newRReport = RReport.GetByPrimaryKey(report.NodeID);
                            newRReport.ReportID = newReport.NodeID;
                            newRReport.CurrentEntityState = EntityBaseClass.EntityState.New;
                            newRReport.LastChangeUser = LastChangeUser;
                            newRReport.Save();

                            RProperty newRProperty = RProperty.GetByPrimaryKey(report.NodeID);
                            newRProperty.NodeID = newReport.NodeID;
                            newRProperty.CurrentEntityState = EntityBaseClass.EntityState.New;
                            newRProperty.LastChangeUser = LastChangeUser;
                            newRProperty.Save();

                            // The physical report ID came along unchanged from the template's
                            // RReport. Its report type label decides whether a Report Writer
                            // definition is copied too.
                            var physicalReport = RPhysicalReport.GetByIdentityField(newRReport.PhysicalReportID);
                            var reportType = RReportType.GetByIdentityField(physicalReport.ReportTypeID);

                            if (reportType.Label == "MRW")
                            {
                                Log.Add(new ImportLogItem("Reports", reportFolderLabel, "","", "",
                                    string.Format("Copying {0} Report Writer Definition", report.Label),
                                    JobLoggerUtility.ProgressLogLevel.Information));
                                //mrw report
                                var rrwReport = RRWReport.GetByIdentityField(report.NodeID);
                                rrwReport.ReportWriterID = newReport.NodeID;
                                rrwReport.CurrentEntityState = EntityBaseClass.EntityState.New;
                                rrwReport.LastChangeUser = LastChangeUser;
                                rrwReport.Save();

                                // Fields, filters and sorts are loaded by the template's NodeID.
                                // Each one gets the new ReportWriterID and a fresh ID of its own,
                                // so the copies do not reuse the template rows' IDs.
                                var rrwFields = RRWField.GetList(report.NodeID);
                                foreach (RRWField rrwField in rrwFields)
                                {
                                    rrwField.ReportWriterID = newReport.NodeID;
                                    rrwField.CurrentEntityState = EntityBaseClass.EntityState.New;
                                    rrwField.ReportWriterFieldID = Guid.NewGuid().ToString();
                                    rrwField.LastChangeUser = LastChangeUser;
                                    rrwField.Save();
                                }

                                List<RRWFilter> rrwFilters = RRWFilter.GetList(report.NodeID);
                                foreach (RRWFilter rrwFilter in rrwFilters)
                                {
                                    rrwFilter.ReportWriterID = newReport.NodeID;
                                    rrwFilter.CurrentEntityState = EntityBaseClass.EntityState.New;
                                    rrwFilter.ReportWriterFilterID = Guid.NewGuid().ToString();
                                    rrwFilter.LastChangeUser = LastChangeUser;
                                    rrwFilter.Save();
                                }

                                List<RRWSort> rrwSorts = RRWSort.GetList(report.NodeID);
                                foreach (RRWSort rrwSort in rrwSorts)
                                {
                                    rrwSort.ReportWriterID = newReport.NodeID;
                                    rrwSort.CurrentEntityState = EntityBaseClass.EntityState.New;
                                    rrwSort.ReportWriterSortID = Guid.NewGuid().ToString();
                                    rrwSort.LastChangeUser = LastChangeUser;
                                    rrwSort.Save();
                                }
                            }
                        }
                    }
                }

                
            }



            return true;
        }

        /// <summary>
        /// The start message is logged before validation, so it appears even when the company is
        /// invalid. Only M3Company is checked here, but Company is also read inside the loop for
        /// matched HCR and CRW reports, so both must be set.
        /// </summary>
        public List<ImportLogItem> CopyHardCodedAndCrystalReports()
        {
            Log.Add(new ImportLogItem("Reports", "HCR And Crystal", "","", "",
                "Copying hard coded and cyrstal reports",
                JobLoggerUtility.ProgressLogLevel.Information));
            bool ok = true;
            if (M3Company == null || M3Company.IsNewEntity || string.IsNullOrEmpty(M3Company.Guidfield))
            {
                ok = false;
            }

            if (!ok)
            {
                // An invalid company is logged as a Warning here, whereas CopyReports logs the
                // same case as an Error.
                Log.Add(new ImportLogItem("Reports", "", "", "", "", "Unable to copy reports: invalid Company provided",
                    JobLoggerUtility.ProgressLogLevel.Warning));
                return Log;
            }


            int recCount = 0;
            // Reads the M3 company's report nodes using string.Empty as the folder label, which is
            // the same label used for the existence check below.
            List<M3_TNode> reports = M3_TNode.GetReportsByCompany(M3Company.Co,string.Empty);

            foreach (M3_TNode report in reports)
            {
                //find match in RMasterReportList check if reportType is HCR or CRW
                var matches = RMasterReportList.GetByM3ReportId(report.Label);
                RMasterReportList m = null;
                // When several master list entries share a label, the first one is used. A report
                // with no match is logged and skipped.
                if (matches.Count > 0)
                {
                    m = matches.FirstOrDefault();
                }
                else
                {
                    Log.Add(new ImportLogItem("Reports", "", "", "", "", string.Format("Unable to copy report '{0}': No Match in RP",
                        report.Label),
                        JobLoggerUtility.ProgressLogLevel.Warning));
                    continue;
                }

                // Report types other than HCR and CRW are skipped without a log entry.
                if (m.ReportType == "HCR" || m.ReportType=="CRW")
                {
                    // The existence check uses m.ReportId, the same label the new node is saved
                    // under, so a second run finds the earlier copy.
                    TNode newReport = TNode.GetReport(Company.Co, string.Empty, m.ReportId);
                    if (newReport == null || newReport.IsNewEntity)
                    {
                        newReport = TNode.CreateEntity(true);
                        newReport.NodeID = Guid.NewGuid().ToString();
                        // ContextID comes from M3Company while the existence check uses
                        // Company.Co, so the two must describe the same company for the
                        // skip-if-present check to find earlier copies.
                        newReport.ContextID = M3Company.Guidfield;
                        newReport.ParentNodeID = report.ParentNodeID;
                        newReport.NodeTypeID = report.NodeTypeID;
                        newReport.Label = m.ReportId; //m.ReportId used is from master list
                        newReport.Description = report.Description;
                        newReport.Sequence = report.Sequence;
                        newReport.LastChangeUser = LastChangeUser;
                        if (newReport.Save())
                        {
                            // The physical report is found by the master list ReportId that was
                            // just saved as the node label.
                            var physicalReport = RPhysicalReport.GetByLabel(newReport.Label);

                            var m3rreport = M3_RReport.GetByPrimaryKey(report.NodeID);
                            var rreport = m3rreport.ConvertEntity();
                            rreport.ReportID = newReport.NodeID;
                            rreport.PhysicalReportID = physicalReport.PhysicalReportID;
                            rreport.CurrentEntityState = EntityBaseClass.EntityState.New;
                            rreport.LastChangeUser = LastChangeUser;
                            // Manual rollback: if the RReport save fails, the new node is deleted;
                            // if the RProperty save fails, both the node and the RReport are
                            // deleted. Only reports with all three saves succeeding reach
                            // recCount.
                            if (!rreport.Save())
                            {
                                newReport.Delete();
                                continue;
                            }

                            var m3rproperty = M3_RProperty.GetByPrimaryKey(report.NodeID);
                            var rprop = m3rproperty.ConvertEntity();
                            rprop.NodeID = newReport.NodeID;
                            rprop.CurrentEntityState = EntityBaseClass.EntityState.New;
                            rprop.LastChangeUser = LastChangeUser;
                            if (!rprop.Save())
                            {
                                newReport.Delete();
                                rreport.Delete();
                                continue;
                            }
                            recCount++;

                        }

                    }
                }
            }
            // For example, five M3 reports with one unmatched, one of another type, one already
            // present, one failed RProperty save and one full copy log "Copied 1".
            Log.Add(new ImportLogItem("Reports", "", "", "", "", string.Format("Copied {0} Hardcoded and Crystal Reports",
                    recCount.ToString()),
                    JobLoggerUtility.ProgressLogLevel.Information));
            return Log;
        }
    }
}
