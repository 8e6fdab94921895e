/*
 * Copies one company and the tables that belong to it from the M3_ source types into the
 * CInfo-side tables under the code in Co, then writes an HTML log and queues follow-up jobs.
 * ConvertCompanyRecord checks the codes, adds a logging exclusion for Co, saves the converted
 * company record, and then sends each table through one of three paths: SaveTable saves entities
 * one at a time, while SaveDataTableInBulk and SaveDataReaderInBulk bulk-insert rows after
 * ConvertPSDTaxCodes has rewritten their tax codes. Each step reports into the shared Results list
 * through the Add*Message helpers, which merge messages that share an entity, keys and level. Each
 * step also reports into the job status row through UpdateJobStatus, which reads the shared
 * _percentComplete and _currentStatus fields. TableData supplies per-table log templates, and the
 * Employees cache lets those templates show employee names, so employee tables must follow the
 * EInfo save that reloads the cache.
 */
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.MillenniumEntity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.KYSSSQL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace SelleNex.JobProcessors.Import
{
    /// <summary>
    /// Holds the state of one import run: the options the caller sets before ConvertCompanyRecord,
    /// the Results list, and the progress, status and cache fields the helpers share. Results is
    /// not cleared between calls, so a second ConvertCompanyRecord on the same instance keeps the
    /// first run's entries and writes them into its log again.
    /// </summary>
    public class CompanyImportUtility
    {
        /// <summary>
        /// Progress value that UpdateJobStatus writes to the job status row. ConvertCompanyRecord
        /// assigns fixed checkpoints, while each non-empty table saved by the three save helpers
        /// adds 1. A checkpoint can therefore set the value lower than the running count: for
        /// example, starting at 1 with 60 non-empty tables gives 61 before the first checkpoint
        /// sets it to 50.
        /// </summary>
        private int _percentComplete;
        /// <summary>
        /// State text copied into SJobStatus.State on every status update. It starts as info, and
        /// AddErrorMessage switches it to error for the rest of the run.
        /// </summary>
        private string _currentStatus = "info";
        /// <summary>
        /// Backing store for TableData, built on first access and reused afterwards.
        /// </summary>
        private List<TableInfoSettings> _tableData;
        /// <summary>
        /// Employee records that GetEmployee consults when a log template needs names. The list is
        /// replaced with the stored EInfo rows right after that table is imported, and GetEmployee
        /// appends each further existing employee it loads.
        /// </summary>
        private List<EInfo> _employees = new List<EInfo>();

        /// <summary>
        /// Starts with an empty Results list and all report-copy options off; the code properties
        /// and SkipPayhistory keep their defaults until the caller sets them.
        /// </summary>
        public CompanyImportUtility()
        {
            Results = new List<ImportLogItem>();
            DebugMode = false;
            CopyReportWriters = false;
            CopyTemplateChecksService = false;
            CopyTemplateCompanyReports = false;
            CopyHCAndCrystalReports = false;
        }

        /// <summary>
        /// Log items of this run in the order they were first added. The HTML log groups them by
        /// Entity in that order, and the items returned by the report-copy utilities are appended
        /// here too.
        /// </summary>
        public List<ImportLogItem> Results { get; set; }
        /// <summary>
        /// Value written into the Co field of every saved entity and used as the key of the new
        /// CInfo record; ConvertCompanyRecord stops at once when it is empty.
        /// </summary>
        public string Co { get; set; }
        /// <summary>
        /// Key for every M3_ source read. When it is left empty, ConvertCompanyRecord fills it with
        /// Co, so both sides use one code.
        /// </summary>
        public string RemoteCo { get; set; }
        /// <summary>
        /// Set by ConvertCompanyRecord to the path of the HTML log it writes under the Temp path
        /// entry, so the caller can open that file after the call.
        /// </summary>
        public string LogFileName { get; set; }
        /// <summary>
        /// When true, the run leaves out journal entries, misc check history, tax forms, tax
        /// liability, labor distribution, pay entries, pay history, workers comp rows and the
        /// MED-HI conversions.
        /// </summary>
        public bool SkipPayhistory { get; set; }
        /// <summary>
        /// When true, the report-writer tables, converted from the new CInfo record, are added to
        /// the import.
        /// </summary>
        public bool CopyReportWriters { get; set; }
        /// <summary>
        /// Code of an existing CInfo company; the import stops when no such company is found. The
        /// validated record is passed to the CService conversion, and the code is read again as the
        /// source for template report copying.
        /// </summary>
        public string TemplateCompanyCode { get; set; }
        /// <summary>
        /// When true, a cleanup SQL script is added to the HTML log and a DeleteCompany job is
        /// queued in request state after the log is written.
        /// </summary>
        public bool DebugMode { get; set; }
        public bool CopyTemplateChecksService { get; set; }
        /// <summary>
        /// Turns on ReportCopyUtility.CopyReports from the template company; that copy runs only
        /// when the company record saved without failure.
        /// </summary>
        public bool CopyTemplateCompanyReports { get; set; }
        /// <summary>
        /// Turns on the hard-coded and Crystal report copy for the M3_ company, which, unlike the
        /// template copy, does not depend on whether the company record saved.
        /// </summary>
        public bool CopyHCAndCrystalReports { get; set; }
        /// <summary>
        /// Job whose status row UpdateJobStatus maintains; when it is null or a new entity, no
        /// status updates are written.
        /// </summary>
        public SJob Job { get; set; }
        
        /// <summary>
        /// Passes straight through to CTaxLiability.ConvertMEDHi and drops its return value,
        /// whereas ConvertCompanyRecord sends the same call's result through SaveTable with
        /// skipSetEntityState set.
        /// </summary>
        public void ConvertMedHI(string co, string tcode, string tcodeHI)
        {
            CTaxLiability.ConvertMEDHi(co, tcode, tcodeHI);

        }

        /// <summary>
        /// Runs the whole import and returns false on a failed check, a failed company save or any
        /// exception. A false return from an individual table save does not change the result, so
        /// later table failures appear only in Results.
        /// </summary>
        public bool ConvertCompanyRecord()
        {
            // Starts true and is cleared only by a failed company record save or by the catch
            // block; the later table steps ignore what they return.
            bool result = true;
            try
            {
                //Set the status to 1 to start the status going
                _percentComplete = 1;

                 //Make sure we have the remote company code saved properly
                if (string.IsNullOrEmpty(RemoteCo))
                {
                    // With this default, an empty RemoteCo reads the source under the same code as
                    // the target; if Co is also empty, the next check stops the run.
                    RemoteCo = Co;
                }

                // Returning here still runs the finally block, which calls RemoveCompanyExclusion
                // for Co even though no exclusion was added in this run.
                if (string.IsNullOrEmpty(Co))
                {
                    AddErrorMessage("RP.Company", "", Co, "", "", "No company code found. Required.");
                    return false;
                }

                //Verify the source company code is valid
                var templateCode = CInfo.GetByPrimaryKey(TemplateCompanyCode);
                // A missing template company stops the run before anything is written.
                if (templateCode == null || templateCode.IsNewEntity)
                {
                    AddErrorMessage("RP.Company", "", TemplateCompanyCode, "", "", "Invalid Company Code for Template Company.");
                    return false;
                }

                //Verify this company code does NOT exist already
                var c = CInfo.GetByPrimaryKey(Co);
                // The run stops when a CInfo record already exists under Co, so this method does
                // not write over an existing company.
                if (c != null && c.IsExistingEntity)
                {
                    AddErrorMessage("RP.Company", "", Co, "", "", "ReadyPay company record already exists.");
                    return false;
                }

                //Verify source table has this company code
                var c2 = M3_CInfo.GetByPrimaryKey(RemoteCo);
                // The source record c2 must exist under RemoteCo because it is converted into the
                // new company below.
                if (c2 == null || c2.IsNewEntity)
                {
                    AddErrorMessage("M3.Company", "", Co, "", "", "Failed to locate company in M3 Database.");
                    return false;
                }

                var logExclusion = ReadyPayLogExclude.GetByPrimaryKey(Co);
                if (logExclusion != null && logExclusion.IsExistingEntity)
                {
                    // An exclusion that already exists only produces a warning; the run continues
                    // and still calls AddCompanyExclusion.
                    AddWarningMessage("Logging", "", Co, "", "", "ReadyPayLogExclusion entry exists - Possible Duplication of Items if Company Was Not Previously Deleted.");
                }

                // This is the last check, and every save comes after it. If the exclusion cannot
                // be added, the run stops with nothing written.
                if (!ReadyPayLogExclude.AddCompanyExclusion(Co))
                {
                    AddErrorMessage("Logging", "", Co, "", "", "Failed to add ReadyPayLogExclusion entry.");
                    return false;
                }

                AddInfoMessage(CInfo.GetEntityName(), c2.Guidfield, Co, "", "", "Creating Company Record");
                UpdateJobStatus("Creating Company Record");
                // The converted source record becomes the new company. Its Co, entity state and
                // change stamps are overwritten before the save, so the row is stored under the
                // target code.
                c = c2.ConvertEntity();

                //Update this company with the new code
                c.SetProperty("Co", Co);
                // The state is set to New explicitly, just as SaveTable does for each converted
                // row unless skipSetEntityState is passed.
                c.CurrentEntityState = EntityBaseClass.EntityState.New;
                c.SetProperty("LastChange", DateTime.Now.ToString());
                c.SetProperty("LastChangeUser", "M3 -> RP");
                // A failed save logs the entity's errors and clears result but does not return.
                // The steps that check result are then skipped, while the hard-coded report copy,
                // the log file and the job queuing still run.
                if (!c.Save())
                {
                    LogSaveFailure(c, Co, "");
                    result = false;
                }

                //Fetch the company back using the new code.
                c = CInfo.GetByPrimaryKey(Co);
                
                //Add the delivery address
                if (result && !string.IsNullOrEmpty(c.DeliveryAddress1))
                {
                    // Runs only when the company saved and the record read back by Co has a
                    // DeliveryAddress1, so the address values come from the stored row.
                    UpdateJobStatus("Payroll Delivery Info");
                    // The PayrollDelivery option code is created before the address that uses it
                    // as AddressType. Its returned entity is not used, and CreateHRCode logs
                    // nothing when its save fails.
                    CreateHRCode(c.Co, "AddressType", "PayrollDelivery", "Payroll Delivery Address");

                    AddInfoMessage(CAddress.GetEntityName()  , "", "PayrollDelivery", "", "", "Converting Delivery Information");
                    // Copies the company's delivery fields into a default CAddress row, with
                    // DeliverAfter, DeliverBy and DeliveryMemo going into Other1, Other2 and
                    // Notes.
                    var newaddress = CAddress.CreateEntity(true);
                    newaddress.Co = c.Co;
                    newaddress.AddressType = "PayrollDelivery";
                    newaddress.StartDate = c.StartDate;
                    newaddress.EndDate = c.EndDate;
                    // An end date that converts to DateTime.MinValue is replaced by the fixed date
                    // on the next line.
                    if (newaddress.EndDate.ToDate() == DateTime.MinValue)
                        newaddress.EndDate = new DateTime(2100, 12, 31).ToShortDateString();
                    newaddress.Address1 = c.DeliveryAddress1;
                    newaddress.Address2 = c.DeliveryAddress2;
                    newaddress.City = c.DeliveryCity;
                    newaddress.State = c.DeliveryState;
                    newaddress.Zip = c.DeliveryZip;
                    newaddress.IsDefault = true.ToString();
                    newaddress.Guidfield = Guid.NewGuid().ToString();
                    newaddress.Other1 = c.DeliverAfter;
                    newaddress.Other2 = c.DeliverBy;
                    newaddress.Notes = c.DeliveryMemo;
                    newaddress.LastChange = DateTime.Now.ToString();
                    // A failed address save is logged but leaves result unchanged.
                    if (!newaddress.Save())
                    {
                        LogSaveFailure(newaddress, "PayrollDelivery", "");
                    }
                }

                //Add the company to the "All" company set so we can run reports against it.
                if(result)
                {
                    SCompanySetDetail.AddCompanyToCompanySet("All", Co);
                }

                // Everything in this block, up to and including the template report copy, runs
                // only when the company record saved.
                if (result)
                {
                    //Add CSR entry
                    CheckCsr(c.Csr1);
                    // CheckCsr runs for both slots: an empty name is skipped, and a name GetByName
                    // already finds is not added again.
                    CheckCsr(c.Csr2);

                    //Reports Twist -- These tables are M3_ EXCEPT for CInfo during the Import Process.
                    SaveTable(M3_C401kFund.ConvertTable(RemoteCo), C401kFund.DBFieldName.PlanName.ToString());
                    // Each M3_ ConvertTable reads source rows under RemoteCo. SaveTable then
                    // stamps Co and the change fields on each row and saves it, using the named
                    // fields only to build log text, so the key fields chosen here, such as
                    // EffectivePeriodEnd, change only what the log shows.
                    SaveTable(M3_C401kMatch.ConvertTable(RemoteCo), C401kMatch.DBFieldName.EffectivePeriodEnd.ToString());
                    SaveTable(M3_C401kSource.ConvertTable(RemoteCo), C401kSource.DBFieldName.SourceCode.ToString());
                    SaveTable(M3_C401kStatus.ConvertTable(RemoteCo), C401kStatus.DBFieldName.StatusName.ToString());
                    SaveTable(M3_CAccr.ConvertTable(RemoteCo), CAccr.DBFieldName.Type.ToString());
                    // With the CAccrChart template, a failed row with Factor 1.5 and
                    // NumberOfMonths 12 is logged as: Failed to add Accrual 1.5 Chart : 12 Months
                    // of Service.
                    SaveTable(M3_CAccrChart.ConvertTable(RemoteCo), CAccrChart.DBFieldName.Factor.ToString(), CAccrChart.DBFieldName.NumberOfMonths.ToString());
                    SaveTable(M3_CAgency.ConvertTable(RemoteCo), CAgency.DBFieldName.State.ToString(), CAgency.DBFieldName.Agency.ToString());
                    SaveTable(M3_CAutoPost.ConvertTable(RemoteCo), CAutoPost.DBFieldName.Type.ToString(), CAutoPost.DBFieldName.Code.ToString());
                    SaveTable(M3_CBankAccount.ConvertTable(RemoteCo), CBankAccount.DBFieldName.Acct.ToString(), CBankAccount.DBFieldName.Description.ToString());
                    SaveTable(M3_SBankAccount.ConvertTable(RemoteCo), SBankAccount.DBFieldName.AccountId.ToString(), SBankAccount.DBFieldName.Description.ToString());
                    // The key field name here is taken from M3_SBankAccountDetail; SaveTable uses
                    // only the resulting name string to read a property for log text.
                    SaveTable(M3_SBankAccountDetail.ConvertTable(RemoteCo), M3_SBankAccountDetail.DBFieldName.AccountId.ToString());
                    SaveTable(M3_CBilling.ConvertTable(RemoteCo), CBilling.DBFieldName.Contact.ToString());
                    SaveTable(M3_CBillingCommission.ConvertTable(RemoteCo), CBillingCommission.DBFieldName.OrdFulFillBy.ToString());
                    SaveTable(M3_CBillingDetail.ConvertTable(RemoteCo), CBillingDetail.DBFieldName.OrdProductId.ToString());
                    SaveTable(M3_CCalcCodes.ConvertTable(RemoteCo), CCalcCodes.DBFieldName.CalcCode.ToString());
                    SaveTable(M3_CCalendar.ConvertTable(RemoteCo), CCalendar.DBFieldName.CalendarGuid.ToString(), CCalendar.DBFieldName.LastChange.ToString());
                    SaveTable(M3_CCalendarDetail.ConvertTable(RemoteCo), CCalendarDetail.DBFieldName.DayBits.ToString(), CCalendarDetail.DBFieldName.CalendarGuid.ToString());
                    SaveTable(M3_CCalendarSchedule.ConvertTable(RemoteCo), CCalendarSchedule.DBFieldName.CalendarScheduleGuid.ToString());
                    SaveTable(M3_CCalendarScheduleDetail.ConvertTable(RemoteCo), CCalendarScheduleDetail.DBFieldName.CalendarScheduleGuid.ToString());
                    SaveTable(M3_CCalendarScheduleMove.ConvertTable(RemoteCo), CCalendarScheduleMove.DBFieldName.CalendarScheduleMoveGuid.ToString());
                    SaveTable(M3_CCheckAttribute.ConvertTable(RemoteCo), CCheckAttribute.DBFieldName.CompanyLevel.ToString());
                    // Passing false for logSaves keeps per-row success entries out of Results, so
                    // only failures and rows carrying Messages are logged.
                    SaveTable(M3_CCheckAttributeDetail.ConvertTable(RemoteCo), CCheckAttributeDetail.DBFieldName.Company.ToString(), "", false);
                    SaveTable(M3_CChildEnumFilter.ConvertTable(RemoteCo), CChildEnumFilter.DBFieldName.CFEGuid.ToString());
                    SaveTable(M3_CCodeGroup.ConvertTable(RemoteCo), CCodeGroup.DBFieldName.Guid.ToString());
                    SaveTable(M3_CCodeGroupDetail.ConvertTable(RemoteCo), CCodeGroupDetail.DBFieldName.Company.ToString(), CCodeGroupDetail.DBFieldName.OptionValue.ToString());
                    SaveTable(M3_CDed.ConvertTable(RemoteCo), CDed.DBFieldName.DedCode.ToString());
                    SaveTable(M3_CDept1.ConvertTable(RemoteCo), CDept1.DBFieldName.Dept1.ToString());
                    SaveTable(M3_CDept2.ConvertTable(RemoteCo), CDept2.DBFieldName.Dept2.ToString());
                    SaveTable(M3_CDept3.ConvertTable(RemoteCo), CDept3.DBFieldName.Dept3.ToString());
                    SaveTable(M3_CDept4.ConvertTable(RemoteCo), CDept4.DBFieldName.Dept4.ToString());
                    SaveTable(M3_CDept5.ConvertTable(RemoteCo), CDept5.DBFieldName.Dept5.ToString());
                    SaveTable(M3_CEarn.ConvertTable(RemoteCo), CEarn.DBFieldName.EarnCode.ToString());
                    SaveTable(M3_CEEOClass.ConvertTable(RemoteCo), CEEOClass.DBFieldName.EEOClass.ToString());
                    SaveTable(M3_CEmpFilter.ConvertTable(RemoteCo), CEmpFilter.DBFieldName.Filter.ToString());
                    SaveTable(M3_CEmpStatus.ConvertTable(RemoteCo), CEmpStatus.DBFieldName.EmpStatus.ToString());
                    SaveTable(M3_CEmpType.ConvertTable(RemoteCo), CEmpType.DBFieldName.EmployeeType.ToString());
                    SaveTable(M3_CEthnicity.ConvertTable(RemoteCo), CEthnicity.DBFieldName.EthnicType.ToString());
                    SaveTable(M3_CEventCodes.ConvertTable(RemoteCo), CEventCodes.DBFieldName.Eventcode.ToString());
                    SaveTable(M3_CForm1099Setup.ConvertTable(RemoteCo), CForm1099Setup.DBFieldName.Id.ToString());
                    SaveTable(M3_CForm1099SetupDetail.ConvertTable(RemoteCo), CForm1099SetupDetail.DBFieldName.Id.ToString(), CForm1099SetupDetail.DBFieldName.BoxNumberType.ToString());
                    SaveTable(M3_CFreq.ConvertTable(RemoteCo), CFreq.DBFieldName.FreqCode.ToString());
                    SaveTable(M3_CGeoPref.ConvertTable(RemoteCo), CGeoPref.DBFieldName.GeoCode.ToString());
                    SaveTable(M3_CGLAccounts.ConvertTable(RemoteCo), CGLAccounts.DBFieldName.Account.ToString());
                    SaveTable(M3_CGLRules.ConvertTable(RemoteCo), CGLRules.DBFieldName.LaborDistRule.ToString());
                    SaveTable(M3_CInsPlan.ConvertTable(RemoteCo), CInsPlan.DBFieldName.CompanyCoveragePeriodMonthDay.ToString());
                    SaveTable(M3_CInsPlanRate.ConvertTable(RemoteCo), CInsPlanRate.DBFieldName.Description.ToString());
                    SaveTable(M3_CInterviewType.ConvertTable(RemoteCo), CInterviewType.DBFieldName.Type.ToString());
                    SaveTable(M3_CJob.ConvertTable(RemoteCo), CJob.DBFieldName.JobCode.ToString());
                    SaveTable(M3_CLookup.ConvertTable(RemoteCo), CLookup.DBFieldName.Type.ToString());
                    SaveTable(M3_CNotes.ConvertTable(RemoteCo), CNotes.DBFieldName.CompanyLevel.ToString());
                    SaveTable(M3_CPayGrades.ConvertTable(RemoteCo), CPayGrades.DBFieldName.PayLevel.ToString());
                    SaveTable(M3_CPayGroups.ConvertTable(RemoteCo), CPayGroups.DBFieldName.PayGroup.ToString());
                    SaveTable(M3_CPayrollGroup.ConvertTable(RemoteCo), CPayrollGroup.DBFieldName.Guid.ToString());
                    SaveTable(M3_LScheduleBatchPayrollGroup.ConvertTable(RemoteCo), LScheduleBatchPayrollGroup.DBFieldName.CScheduleBatchGuid.ToString());
                    SaveTable(M3_CPayrollNotes.ConvertTable(RemoteCo), CNotes.DBFieldName.CompanyLevel.ToString());
                    SaveTable(M3_CPosition.ConvertTable(RemoteCo), CPosition.DBFieldName.Position.ToString());
                    SaveTable(M3_CRaiseReasons.ConvertTable(RemoteCo), CRaiseReasons.DBFieldName.RaiseReason.ToString());
                    SaveTable(M3_CRateCodes.ConvertTable(RemoteCo), CRateCodes.DBFieldName.RateCode.ToString());
                    SaveTable(M3_CRefTypes.ConvertTable(RemoteCo), CRefTypes.DBFieldName.ReferenceType.ToString());
                    SaveTable(M3_CReviewCodes.ConvertTable(RemoteCo), CReviewCodes.DBFieldName.Code.ToString());
                    SaveTable(M3_CScripting.ConvertTable(RemoteCo), CScripting.DBFieldName.Event.ToString());
                    // CService is the one conversion in this sequence that also receives the
                    // template company record validated at the start.
                    SaveTable(M3_CService.ConvertTable(RemoteCo, templateCode), CService.DBFieldName.Service.ToString(), CService.DBFieldName.ServiceGroup.ToString());
                    SaveTable(M3_CShiftCodes.ConvertTable(RemoteCo), CShiftCodes.DBFieldName.ShiftCode.ToString());
                    SaveTable(M3_CSkillCodes.ConvertTable(RemoteCo), CSkillCodes.DBFieldName.Skillcode.ToString());
                    SaveTable(M3_CSupervisors.ConvertTable(RemoteCo), CSupervisors.DBFieldName.Supervisor.ToString());
                    // CTax rows are logged by Filing and StartDate, which fill the [KeyField] and
                    // [KeyField2] placeholders of the CTax template in TableData.
                    SaveTable(M3_CTax.ConvertTable(RemoteCo), CTax.DBFieldName.Filing.ToString(), CTax.DBFieldName.StartDate.ToString());

                    //Add any PSD back between the M3 database
                    try
                    {
                        // PSD tax rows returned by CheckForPSDTaxes are saved as CTax rows only
                        // when the list is non-empty. An exception is logged as an error, and the
                        // import carries on with the next table.
                        var psd = M3_ETax.CheckForPSDTaxes(RemoteCo, Co);
                        if (psd.Count > 0)
                        {
                            SaveTable(psd, CTax.DBFieldName.Filing.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        AddErrorMessage("M3_ETax", string.Empty, string.Empty, string.Empty, string.Empty, ex.Message + " : " + ex.StackTrace);
                    }

                    SaveTable(M3_CTaxFiling.ConvertTable(RemoteCo), CTaxFiling.DBFieldName.DBA.ToString());
                    SaveTable(M3_CTaxFilingConfig.ConvertTable(RemoteCo), CTaxFilingConfig.DBFieldName.EIN.ToString());

                    // All pay-history tables in this block are skipped together when
                    // SkipPayhistory is set.
                    if (!SkipPayhistory)
                    {
                        //Journal Entries CJEntries
                        SaveDataTableInBulk(CJEntries.GetEntityName(), M3_CJEntries.ConvertDataTable(RemoteCo, Co));

                        //MiscHistory CMiscCheckHist
                        SaveDataTableInBulk(CMiscCheckHist.GetEntityName(), M3_CMiscCheckHist.ConvertDataTable(RemoteCo, Co));

                        //and CTaxForm
                        SaveDataTableInBulk(CTaxForm.GetEntityName(), M3_CTaxForm.ConvertDataTable(RemoteCo, Co));

                        //and CTaxLiability
                        SaveTable(M3_CTaxLiability.ConvertTable(RemoteCo), CTaxLiability.DBFieldName.CheckDate.ToString(), CTaxLiability.DBFieldName.WeekEnding.ToString());
                    }

                    //AND the rest of them because they have relationships with stuff being added as we go
                    SaveTable(M3_CTermReasons.ConvertTable(RemoteCo), CTermReasons.DBFieldName.TermReason.ToString());
                    SaveTable(M3_CTestCodes.ConvertTable(RemoteCo), CTestCodes.DBFieldName.TestName.ToString());
                    SaveTable(M3_CTransfer.ConvertTable(RemoteCo), CTransfer.DBFieldName.Transfercode.ToString());
                    SaveTable(M3_CUnions.ConvertTable(RemoteCo), CUnions.DBFieldName.UnionCode.ToString());
                    SaveTable(M3_CUserPreferences.ConvertTable(RemoteCo), CUserPreferences.DBFieldName.UserName.ToString());
                    SaveTable(M3_CWCCodes.ConvertTable(RemoteCo), CWCCodes.DBFieldName.WCCode.ToString());
                    SaveTable(M3_CWCRates.ConvertTable(RemoteCo), CWCRates.DBFieldName.RateTableId.ToString(), CWCRates.DBFieldName.State.ToString());
                    // EInfo must be saved before Employees is reloaded on the next line. The later
                    // employee tables then resolve [FirstName] and [LastName] mostly from that
                    // list instead of querying for each row.
                    SaveTable(M3_EInfo.ConvertTable(RemoteCo), EInfo.DBFieldName.Photo.ToString(), EInfo.DBFieldName.Suffix.ToString());
                    // Replaces the cache with the employees now stored under Co.
                    _employees = EInfo.GetEmployees(Co);
                    SaveTable(M3_E401k.ConvertTable(RemoteCo), E401k.DBFieldName.LastChange.ToString());
                    // Bulk-inserted tables get no per-row log entries. A LoggingText template on
                    // such a table, as EAccr has, only suppresses its Importing N Items entry.
                    SaveDataTableInBulk(EAccr.GetEntityName(), M3_EAccr.ConvertDataTable(RemoteCo, Co));

                    UpdateJobStatus("Preparing to Convert Accrual History");
                    // Accrual history is streamed through SaveDataReaderInBulk instead of being
                    // converted into one DataTable first.
                    SaveDataReaderInBulk(EAccrHist.GetEntityName(), M3_EAccrHist.GetBulkCopyHelper(RemoteCo, Co));

                    // Auto-pay rows are keyed for logging by their Guid and EmployeeGuid fields;
                    // the EAutoPay template uses [KeyField] plus the employee names.
                    SaveTable(M3_EAutoPay.ConvertTable(RemoteCo), EAutoPay.DBFieldName.Guid.ToString(), EAutoPay.DBFieldName.EmployeeGuid.ToString());
                    SaveTable(M3_ECheckAttribute.ConvertTable(RemoteCo), ECheckAttribute.DBFieldName.EmployeeGuid.ToString(), "", false);
                    
                    //ECheckAttributeDetail is handled in ECheckAttribute

                    SaveDataTableInBulk(EDed.GetEntityName(), M3_EDed.ConvertDataTable(RemoteCo, Co));

                    SaveTable(M3_EDep.ConvertTable(RemoteCo), EDep.DBFieldName.BankName.ToString(), EDep.DBFieldName.EmployeeGuid.ToString());
                    SaveTable(M3_EDept.ConvertTable(RemoteCo), EDept.DBFieldName.Guid.ToString(), EDept.DBFieldName.DeptCode.ToString());
                    SaveTable(M3_EDirDep.ConvertTable(RemoteCo), EDirDep.DBFieldName.Id.ToString(), EDirDep.DBFieldName.Priority.ToString());
                    SaveTable(M3_EEdu.ConvertTable(RemoteCo), EEdu.DBFieldName.LastChange.ToString(), EEdu.DBFieldName.Institute.ToString());
                    SaveTable(M3_EEmerg.ConvertTable(RemoteCo), EEmerg.DBFieldName.Priority.ToString(), EEmerg.DBFieldName.EmpContact.ToString());
                    SaveTable(M3_EEvent.ConvertTable(RemoteCo), EEvent.DBFieldName.EventDate.ToString(), EEvent.DBFieldName.EventGuid.ToString());
                    SaveTable(M3_EFringe.ConvertTable(RemoteCo), EFringe.DBFieldName.FringeCode.ToString(), EFringe.DBFieldName.ChkDescription.ToString());
                    // EIns rows are logged by two M3_EIns field names, with per-row success
                    // logging off.
                    SaveTable(M3_EIns.ConvertTable(RemoteCo), M3_EIns.DBFieldName.CoveragePeriodStartDateTime.ToString(), M3_EIns.DBFieldName.EmployeeOtherInsuranceGuid.ToString(), false);
                    SaveDataTableInBulk(EInsCoveredDep.GetEntityName(), M3_EInsCoveredDep.ConvertDataTable(RemoteCo, Co));

                    // Labor distribution, pay entries, pay history and workers comp rows are
                    // streamed only when SkipPayhistory is false, and each SaveDataReaderInBulk
                    // call first runs a count query for the status text.
                    if (!SkipPayhistory)
                    {

                        //Pay History Data
                        UpdateJobStatus("Preparing to Convert Labor Distribution");
                        // Each streamed table sets its own Preparing status text, which
                        // SaveDataReaderInBulk then replaces with its count message.
                        SaveDataReaderInBulk(ELaborDist.GetEntityName(), M3_ELaborDist.GetBulkCopyHelper(RemoteCo, Co));

                        //Pay History Data
                        UpdateJobStatus("Preparing to Convert Payroll Entry Data");
                        SaveDataReaderInBulk(EPayEntry.GetEntityName(), M3_EPayEntry.GetBulkCopyHelper(RemoteCo, Co));

                        UpdateJobStatus("Preparing to Convert Payroll Entry Details");
                        SaveDataReaderInBulk(EPayEntryDetail.GetEntityName(), M3_EPayEntryDetail.GetBulkCopyHelper(RemoteCo, Co));

                        UpdateJobStatus("Preparing to Convert Payroll History");
                        SaveDataReaderInBulk(EPayHist.GetEntityName(), M3_EPayHist.GetBulkCopyHelper(RemoteCo, Co));

                        UpdateJobStatus("Preparing to Convert Payroll History Details");
                        SaveDataReaderInBulk(EPayHistDetail.GetEntityName(), M3_EPayHistDetail.GetBulkCopyHelper(RemoteCo, Co));

                        UpdateJobStatus("Preparing to Convert Workers Comp Data");
                        //CheckDates Data
                        SaveDataReaderInBulk(EWorkComp.GetEntityName(), M3_EWorkComp.GetBulkCopyHelper(RemoteCo, Co));
                    }

                    

                    // Overwrites the running per-table count with a fixed checkpoint.
                    _percentComplete = 50;
                    //OK, this is all done - Now we start on stable data!

                    //Still seeding
                    SaveTable(M3_EPicture.ConvertTable(RemoteCo), EPicture.DBFieldName.Guid.ToString());
                    SaveTable(M3_EPrevEmpl.ConvertTable(RemoteCo), EPrevEmpl.DBFieldName.PrevGuid.ToString());
                    // Rates are bulk-inserted even though their TableData entry has a template, so
                    // that template never fills a message for them.
                    SaveDataTableInBulk(ERate.GetEntityName(), M3_ERate.ConvertDataTable(RemoteCo, Co));
                    SaveTable(M3_EReview.ConvertTable(RemoteCo), EReview.DBFieldName.Barcode.ToString(), EReview.DBFieldName.LastChange.ToString(), false);
                    SaveTable(M3_ESkill.ConvertTable(RemoteCo), ESkill.DBFieldName.Skillcode.ToString());
                    SaveDataTableInBulk(ETax.GetEntityName(), M3_ETax.ConvertDataTable(RemoteCo, Co));

                    //OK - We can start on histories now.
                    UpdateJobStatus("Converting histories from MED to MED + MED-HI");
                    // The MED-HI conversions read back pay history already imported under Co, so
                    // they must follow the pay-history block above, and they are skipped together
                    // with it.
                    if (!SkipPayhistory)
                    {
                        // An exception in any conversion skips every conversion after it in this
                        // block. It is recorded at Information level, which leaves _currentStatus
                        // unchanged.
                        try
                        {
                            UpdateJobStatus("Converting EPayHistDetail histories from MED to MED + MED-HI");
                            // ConvertMEDHi is called with Co on the non-M3_ type, not with
                            // RemoteCo on the source. Passing true for skipSetEntityState keeps
                            // whatever entity state ConvertMEDHi assigned instead of forcing New.
                            SaveTable(EPayHistDetail.ConvertMEDHi(Co, "MED", "MED-HI"), EPayHistDetail.DBFieldName.FringeCode.ToString(), "", false, true);
                            UpdateJobStatus("Converting ELaborDist histories from MED to MED + MED-HI");
                            SaveTable(ELaborDist.ConvertMEDHi(Co, "MED", "MED-HI"), ELaborDist.DBFieldName.FringeCode.ToString(), "", false, true);

                            UpdateJobStatus("Converting EPayHistDetail histories from MED43 to MED43 + MED43-HI");
                            SaveTable(EPayHistDetail.ConvertMEDHi(Co, "MED43", "MED43-HI"), EPayHistDetail.DBFieldName.FringeCode.ToString(), "", false, true);
                            UpdateJobStatus("Converting ELaborDist histories from MED43 to MED43 + MED43-HI");
                            SaveTable(ELaborDist.ConvertMEDHi(Co, "MED43", "MED43-HI"), ELaborDist.DBFieldName.FringeCode.ToString(), "", false, true);

                            UpdateJobStatus("Converting EPayHistDetail histories from MEDPR to MEDPR + MEDPR-HI");
                            SaveTable(EPayHistDetail.ConvertMEDHi(Co, "MEDPR", "MEDPR-HI"), EPayHistDetail.DBFieldName.FringeCode.ToString(), "", false, true);
                            UpdateJobStatus("Converting ELaborDist histories from MEDPR to MEDPR + MEDPR-HI");
                            SaveTable(ELaborDist.ConvertMEDHi(Co, "MEDPR", "MEDPR-HI"), ELaborDist.DBFieldName.FringeCode.ToString(), "", false, true);

                            UpdateJobStatus("Converting EPayHistDetail histories from MED3P to MED3P + MED3P-HI");
                            // For MED3P the target code passed is MED-HI3P, and ELaborDist and
                            // CTaxLiability below use the same pair.
                            SaveTable(EPayHistDetail.ConvertMEDHi(Co, "MED3P", "MED-HI3P"), EPayHistDetail.DBFieldName.FringeCode.ToString(), "", false, true);
                            UpdateJobStatus("Converting ELaborDist histories from MED3P to MED3P + MED3P-HI");
                            SaveTable(ELaborDist.ConvertMEDHi(Co, "MED3P", "MED-HI3P"), ELaborDist.DBFieldName.FringeCode.ToString(), "", false, true);

                            UpdateJobStatus("Converting CTaxLiability from Med to Med-HI");
                            AddInfoMessage(CTaxLiability.GetEntityName(), "", "", "", "", "Converting CTaxLiability MED to MED-HI.");
                            // CTaxLiability conversions are logged by TaxCode with per-row success
                            // logging off.
                            SaveTable(CTaxLiability.ConvertMEDHi(Co, "MED", "MED-HI"), CTaxLiability.DBFieldName.TaxCode.ToString(), "", false, true);

                            AddInfoMessage(CTaxLiability.GetEntityName(), "", "", "", "", "Converting CTaxLiability MEDPR to MEDPR-HI.");
                            SaveTable(CTaxLiability.ConvertMEDHi(Co, "MEDPR", "MEDPR-HI"), CTaxLiability.DBFieldName.TaxCode.ToString(), "", false, true);

                            AddInfoMessage(CTaxLiability.GetEntityName(), "", "", "", "", "Converting CTaxLiability MEDPR to MEDPR-HI.");
                            SaveTable(CTaxLiability.ConvertMEDHi(Co, "MED43", "MED43-HI"), CTaxLiability.DBFieldName.TaxCode.ToString(), "", false, true);

                            AddInfoMessage(CTaxLiability.GetEntityName(), "", "", "", "", "Converting CTaxLiability ME3P to MED3P-HI.");
                            SaveTable(CTaxLiability.ConvertMEDHi(Co, "MED3P", "MED-HI3P"), CTaxLiability.DBFieldName.TaxCode.ToString(), "", false, true);
                        }
                        catch (Exception ex)
                        {
                            AddInfoMessage("Med-hi converstion error", "", "", "", "", ex.Message);
                        }
                    }

                    // Sets the checkpoint to 50 again after the MED-HI step.
                    _percentComplete = 50;

                    // Invoice, role, user and tax-form-process tables are all saved with logSaves
                    // false, so only failures and rows carrying Messages reach Results.
                    SaveTable(M3_SInvoices.ConvertTable(RemoteCo), SInvoices.DBFieldName.UserName.ToString(), SInvoices.DBFieldName.PayrollGroup.ToString(), false);
                    SaveTable(M3_SInvoiceDetail.ConvertTable(RemoteCo), SInvoiceDetail.DBFieldName.BatchNumber.ToString(), SInvoiceDetail.DBFieldName.Skills.ToString(), false);
                    SaveTable(M3_SRole.ConvertTable(RemoteCo), SRole.DBFieldName.Company.ToString(), SRole.DBFieldName.RoleName.ToString(), false);
                    SaveTable(M3_SRoleRule.ConvertTable(RemoteCo), SRoleRule.DBFieldName.RoleGuid.ToString(), SRoleRule.DBFieldName.RuleGuid.ToString(), false);
                    SaveTable(M3_SRoleRuleCondition.ConvertTable(RemoteCo), SRoleRuleCondition.DBFieldName.RuleConditionGuid.ToString(), SRoleRuleCondition.DBFieldName.RoleRuleGuid.ToString(), false);

                    _percentComplete = 60;

                    SaveTable(M3_SUsers.ConvertTable(RemoteCo), SUsers.DBFieldName.Title.ToString(), SUsers.DBFieldName.Company.ToString(), false);
                    SaveTable(M3_SUserRule.ConvertTable(RemoteCo), SUserRule.DBFieldName.Company.ToString(), SUserRule.DBFieldName.UserId.ToString(), false);
                    SaveTable(M3_SUserRuleCondition.ConvertTable(RemoteCo), SUserRuleCondition.DBFieldName.Value.ToString(), SUserRuleCondition.DBFieldName.UserRuleId.ToString(), false);

                    SaveTable(M3_STaxFormProcess.ConvertTable(RemoteCo), M3_STaxFormProcess.DBFieldName.Co.ToString(), M3_STaxFormProcess.DBFieldName.PayGroup.ToString(), false);

                    _percentComplete = 75;

                    // Report-writer tables are converted from the new CInfo record c rather than
                    // from RemoteCo, with TNode and RReport saved before their property, field,
                    // filter and sort tables.
                    if (CopyReportWriters)
                    {
                        UpdateJobStatus("Copying Report Writer Report Info");
                        SaveTable(M3_TNode.ConvertTable(c), M3_TNode.DBFieldName.Type.ToString(), M3_TNode.DBFieldName.Name.ToString());
                        SaveTable(M3_RReport.ConvertTable(c), M3_RReport.DBFieldName.ReportId.ToString(), M3_RReport.DBFieldName.ReportName.ToString());
                        SaveTable(M3_RProperty.ConvertTable(c), M3_RProperty.DBFieldName.Tag.ToString(), M3_RProperty.DBFieldName.Value.ToString());
                        SaveTable(M3_RPhysicalReport.ConvertTable(c), M3_RPhysicalReport.DBFieldName.PhysicalReportId.ToString(), M3_RPhysicalReport.DBFieldName.Report.ToString());
                        SaveTable(M3_RRWReport.ConvertTable(c), M3_RRWReport.DBFieldName.ReportNumber.ToString(), M3_RRWReport.DBFieldName.ReportId.ToString());
                        SaveTable(M3_RRWField.ConvertTable(c), M3_RRWField.DBFieldName.ReportFieldId.ToString(), M3_RRWField.DBFieldName.ReportId.ToString());
                        SaveTable(M3_RRWFilter.ConvertTable(c), M3_RRWFilter.DBFieldName.FilterId.ToString(), M3_RRWFilter.DBFieldName.Expression.ToString());
                        SaveTable(M3_RRWSort.ConvertTable(c), M3_RRWSort.DBFieldName.SortId.ToString(), M3_RRWSort.DBFieldName.ReportId.ToString());
                    }

                    _percentComplete = 85;

                    // A failure during template report copying is logged as an error with its
                    // stack trace and does not stop the run.
                    try
                    {
                        if (CopyTemplateCompanyReports)
                        {
                            UpdateJobStatus("Copying Reports From Template Company");
                            // ReportCopyUtility returns its own log items, which are appended to
                            // Results so they appear in the HTML log.
                            var rptUtility = new ReportCopyUtility();
                            rptUtility.LastChangeUser = "M3 -> RP";
                            // The template company is read again by TemplateCompanyCode instead of
                            // reusing the record validated at the start.
                            rptUtility.TemplateCompany = CInfo.GetByPrimaryKey(TemplateCompanyCode);
                            rptUtility.Company = c;
                            var log = rptUtility.CopyReports();

                            foreach (var itm in log)
                            {
                                Results.Add(itm);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        AddErrorMessage("ReportCopy", "", "", "", "", ex.Message + ex.StackTrace);
                    }
                }

                // Everything from here on runs whether or not the company record saved, as long as
                // no exception has been thrown.
                _percentComplete = 90;

                try
                {
                    if (CopyHCAndCrystalReports)
                    {
                        UpdateJobStatus("Copying Hard-coded and Crystal Reports");
                        var rptUtility = new ReportCopyUtility();
                        // This copy reads both company records again by their keys and sets no
                        // template company.
                        rptUtility.M3Company = M3_CInfo.GetByPrimaryKey(RemoteCo);
                        rptUtility.Company = CInfo.GetByPrimaryKey(Co);
                        rptUtility.TemplateCompany = null;
                        var log = rptUtility.CopyHardCodedAndCrystalReports();

                        foreach (var itm in log)
                        {
                            Results.Add(itm);
                        }
                    }
                }
                catch (Exception ex)
                {
                    AddErrorMessage("HCReportCopy", "", "", "", "", ex.Message + ex.StackTrace);
                }
                //We're totaled. Write the file and do some cleanup.
                SPath p = SPath.GetByPrimaryKey("Temp");
                // The log path is the Temp path plus Co_yyyyMMdd_guid.htm. For example, month 3
                // and day 7 are padded to 03 and 07, and the GUID keeps each run's file name
                // distinct.
                LogFileName = Path.Combine(p.Path, Co + "_" + String.Format("{0}{1}{2}_{3}", DateTime.Now.Year, DateTime.Now.Month.ToString().PadLeft(2, '0'), DateTime.Now.Day.ToString().PadLeft(2, '0'), System.Guid.NewGuid().ToString()) + ".htm");

                // The log is built as one HTML string in three parts: a legend table with show and
                // hide links for each level, then a table of entity header rows with hidden detail
                // rows, then the scripts that toggle those rows.
                StringBuilder sb = new StringBuilder();
                sb.Append("<HTML><HEAD>");
                sb.Append("<TITLE>" + Co + " Conversion Log " + System.DateTime.Now.ToString() + "</TITLE>");
                // The toggle scripts at the end of the page call the jQuery library loaded here.
                sb.Append("<script type=\"text/jscript\" src=\"http://ajax.googleapis.com/ajax/libs/jquery/1/jquery.min.js\"></script>");
                sb.AppendLine("<STYLE>");
                // The level classes Error, Information and Warning color both the detail rows and
                // the header links of the matching Link rows.
                sb.AppendLine(".Error, tr.ErrorLink td a { color: Red;}");
                sb.AppendLine(".Information, tr.InformationLink td a { color: Blue;}");
                sb.AppendLine(".Warning, tr.WarningLink td a { color: Orange;}");
                sb.AppendLine("a { cursor: pointer;}");
                sb.AppendLine("a:hover { text-decoration: underline;}");
                sb.AppendLine("</STYLE>");
                sb.AppendLine("</HEAD><BODY>");
                sb.AppendLine("<h3>Import of " + Co + " From M3 to ReadyPay " + System.DateTime.Now.ToString() + "</h3>");
                sb.AppendLine("<table cellpadding=\"1\" cellspacing=\"1\" border=\"0\">");
                sb.AppendLine("<colgroup>");
                sb.AppendLine("<col width=\"200px\">");
                sb.AppendLine("<col width=\"70px\">");
                sb.AppendLine("<col width=\"80px\">");
                sb.AppendLine("</colgroup>");
                //Informational Messages Row
                sb.AppendLine("<tr class=\"InformationLink\"><td><b>Informational Messages</b></td><td><a onclick=\"HideInfoMessages(); return false\">Hide</a></td><td><a onclick=\"ShowInfoMessages(); return false\">Show</a></td></tr>");
                //Error Messages Row
                sb.AppendLine("<tr class=\"ErrorLink\"><td><b>Error Messages</b></td><td><a onclick=\"HideErrorMessages(); return false\">Hide</a></td><td><a onclick=\"ShowErrorMessages(); return false\">Show</a></td></tr>");
                //Warning Messages Row
                sb.AppendLine("<tr class=\"WarningLink\"><td><b>Warning Messages</b></td><td><a onclick=\"HideWarningMessages(); return false\">Hide</a></td><td><a onclick=\"ShowWarningMessages(); return false\">Show</a></td></tr>");
                sb.AppendLine("<tr></table>");
                sb.AppendLine("<p>Click on the table names below to view the details for that portion of the import.</p>");
                sb.AppendLine("<table cellpadding=\"1\" cellspacing=\"1\" border=\"0\">");
                
                // b holds the Entity of the previous item, so a header row is written whenever the
                // entity changes. Items of one entity are grouped only where they are adjacent in
                // Results, and an entity that appears again later gets a second header.
                var b = "";
                foreach (var item in Results)
                {
                    if (item.Entity != b)
                    {
                        var logLvl = "Information";
                        // The header takes the level of the first non-Information item of the same
                        // entity anywhere in Results, so one warning or error colors the whole
                        // group. For example, info items plus one Error item for CDed give the
                        // class ErrorLink CDed.
                        var refurbedLog = Results.Where(r => r.Entity == item.Entity && r.LogLevel != SelleNex.JobProcessors.JobHelpers.JobLoggerUtility.ProgressLogLevel.Information).Take(1).SingleOrDefault();

                        if (refurbedLog != null)
                        {
                            logLvl = refurbedLog.LogLevel.ToString();
                        }

                        // The entity name is also a class on both the header row and its detail
                        // rows, which is how ShowDetails finds the rows to show.
                        sb.AppendLine(string.Format("<tr class=\"{1}Link {0}\">", item.Entity, logLvl));
                        sb.AppendFormat("<td colspan=\"5\"><a onclick=\"ShowDetails('{0}'); return false\">{0}</a></td>", item.Entity);
                        sb.AppendLine("</tr>");

                        // Messages of an item with neither ItemGuid nor KeyField are written only
                        // here, when that item opens its entity group.
                        if (string.IsNullOrEmpty(item.ItemGuid) && string.IsNullOrEmpty(item.KeyField))
                        {
                            foreach (string message in item.Messages)
                            {
                                // Detail rows start hidden and carry both the level class and the
                                // entity class, so either the level links or the entity link can
                                // show them.
                                sb.AppendLine(string.Format("<tr class=\"{0} {1}\" style=\"display: none;\">", item.LogLevel.ToString(), item.Entity));
                                sb.AppendFormat("<td>&nbsp;</td><td colspan=\"4\">{0}</td>", message);
                                sb.AppendLine("</tr>");
                            }
                        }

                        // Updated after the header is written, so later items of the same entity
                        // go straight to the keyed-message check.
                        b = item.Entity;
                    }
                    
                    // Items with an ItemGuid or a KeyField write their messages whether or not
                    // they opened the group. This condition is the exact opposite of the keyless
                    // one above, so no item is written twice.
                    if (!string.IsNullOrEmpty(item.KeyField) || !string.IsNullOrEmpty(item.ItemGuid))
                    {
                        foreach (string message in item.Messages)
                        {
                            sb.AppendLine(string.Format("<tr class=\"{0} {1}\" style=\"display: none;\">", item.LogLevel.ToString(), item.Entity));
                            sb.AppendFormat("<td>&nbsp;</td><td colspan=\"4\">{0}</td>", message);
                            sb.AppendLine("</tr>");
                        }
                    }
                }
                sb.AppendLine("</table>");

                // The SQL below is only text in the log for manual cleanup; this method does not
                // run it.
                if (DebugMode)
                {
                    sb.AppendLine("<p>This is for clearing out the company. A DeleteCompany job has already been queued - requiring approval.</p><br/>");
                    sb.AppendLine("declare @co varchar(10)<BR/>");
                    sb.AppendLine("set @co = '" + Co + "'<BR/>");
                    // The SRoleRule delete in this script matches the LastChangeUser marker that
                    // SaveTable writes on every row it saves, limited to rows changed within the
                    // last day.
                    sb.Append(@"
delete from SInvoices where co = @co<BR/>
delete from SInvoiceDetail where co = @co<BR/>
delete from CService where co = @co<BR/>
delete from SUserRuleCondition where co = @co<BR/>
delete from SUserRule where co = @co<BR/>
delete from SUsers where co = @co<BR/>

delete From SRoleRule where lastChange > GETDATE() - 1 and lastChangeUser = 'M3 -> RP'<BR/>
update CInfo set status = 'Nolog' where co = @co<BR/>");

                    sb.AppendLine("<BR/>");
                }

                // Each level link toggles display on the rows with that level class. ShowDetails
                // only shows rows, so the level links are the only way to hide an entity's rows
                // again.
                sb.AppendLine("<script type=\"text/javascript\">");
                sb.AppendLine("function HideInfoMessages() {");
                sb.AppendLine("$(\"tr.Information\").css({ 'display': 'none' });");
                sb.AppendLine("}");
                sb.AppendLine("function ShowInfoMessages() {");
                sb.AppendLine("$(\"tr.Information\").css({ 'display': '' });");
                sb.AppendLine("}");
                sb.AppendLine("function HideWarningMessages() {");
                sb.AppendLine("$(\"tr.Warning\").css({ 'display': 'none' });");
                sb.AppendLine("}");
                sb.AppendLine("function ShowWarningMessages() {");
                sb.AppendLine("$(\"tr.Warning\").css({ 'display': '' });");
                sb.AppendLine("}");
                sb.AppendLine("function HideErrorMessages() {");
                sb.AppendLine("$(\"tr.Error\").css({ 'display': 'none' });");
                sb.AppendLine("}");
                sb.AppendLine("function ShowErrorMessages() {");
                sb.AppendLine("$(\"tr.Error\").css({ 'display': '' });");
                sb.AppendLine("}");
                sb.AppendLine("function ShowDetails(className) {");
                sb.AppendLine("$('tr.' + className).css({ 'display': '' });");
                sb.AppendLine("}");
                sb.AppendLine("</script>");

                sb.Append("</BODY></HTML>");


                // Any existing file at the path is deleted before writing, although the GUID in
                // the name makes such a file unlikely.
                if (File.Exists(LogFileName))
                    File.Delete(LogFileName);

                StreamWriter w = new StreamWriter(LogFileName);
                w.Write(sb.ToString());
                // Close flushes the text and releases the file before the jobs are queued.
                w.Close();

                //Fire off the copy job unless we're in test mode
                Hashtable params1 = new Hashtable();

                // In debug mode, a DeleteCompany job is queued in request state with the Auth,
                // Notes and AlreadyDone parameters, matching the note written into the log above.
                if (DebugMode)
                {
                    params1 = new Hashtable();
                    params1.Add("Auth", "Yes");
                    params1.Add("Notes", "Yes");
                    params1.Add("AlreadyDone", "0");
                    SJob.QueueJob(Co, "DeleteCompany", params1, "", "request");

                }

                // A fresh table keeps the DeleteCompany parameters out of this job. UpdateYTD is
                // queued active with Recalc 1 on every run that reaches this point, including runs
                // where a failed company save cleared result.
                params1 = new Hashtable();
                params1.Add("Recalc", "1");

                SJob.QueueJob(Co, "UpdateYTD", params1, "", "active");
            }
            catch
            {
                // Any exception from the import, the log writing or the job queuing ends up here.
                // The catch adds nothing to Results, so the caller sees only a false return and
                // whatever was logged before the exception.
                result = false;
            }
            finally
            {
                // Runs on every exit from the try, including the early validation returns, so
                // RemoveCompanyExclusion is called even when AddCompanyExclusion was never
                // reached.
                AddInfoMessage("Logging", "", Co, "", "", "Removing Log Exclusion Record -- All Changes Now Will be Logged.");
                ReadyPayLogExclude.RemoveCompanyExclusion(Co);
            }

            return result;
        }


        #region "Create Helpers"
        /// <summary>
        /// Creates and saves a CHROptionCode with a new Guidfield. It returns the saved entity, or
        /// null when Save fails, and leaves any logging to the caller.
        /// </summary>
        private CHROptionCode CreateHRCode(string co, string type, string value, string description)
        {
            CHROptionCode hc = CHROptionCode.CreateEntity(true);
            hc.Co = co;
            hc.OptionType = type;
            hc.OptionValue = value;
            hc.Description = description;
            hc.Guidfield = Guid.NewGuid().ToString();

            if (hc.Save())
            {
                return hc;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region "Helpers"

        /// <summary>
        /// Don't use the import tasks version of this as they also write log files
        /// Use this one as it's smaller and designed to work within the scope of the import process
        /// so that the log files don't get confused and spit out over and over and over
        /// </summary>
        /// <param name="entityName">This is the name of the entity that has the issue</param>
        /// <param name="itemGuid">This is the GUID of the issue that came up</param>
        /// <param name="msg">This is the text string of the error message</param>
        private void AddErrorMessage(string entityName, string itemGuid, string keyField, string keyField2, string employeeId, string msg)
        {
            // Once this is set, every later UpdateJobStatus reports the job as error, even when
            // the rest of the import succeeds.
            _currentStatus = "error";

            //Add to see if there's an error message for this entity - and item guid
            var logitem = Results.Where(e => e.Entity == entityName && e.ItemGuid == itemGuid &&
                e.KeyField == keyField && e.KeyField2 == keyField2 && e.LogLevel == JobLoggerUtility.ProgressLogLevel.Error).Take(1).SingleOrDefault();
            // An item is merged when its entity, ItemGuid, both key fields and level all match.
            // employeeId is not compared, so a merged item keeps the employee of its first
            // message. For example, two failures for the same CDed row and key become one item
            // with two Messages.
            if (logitem != null)
            {
                logitem.Messages.Add(msg);
            }
            else
            {
                Results.Add(new ImportLogItem(entityName, itemGuid, keyField, keyField2, employeeId, msg, JobLoggerUtility.ProgressLogLevel.Error));
            }
        }

        /// <summary>
        /// Uses the same merge rule as AddErrorMessage at Information level but leaves
        /// _currentStatus alone, so informational entries do not change the job state.
        /// </summary>
        private void AddInfoMessage(string entityName, string itemGuid, string keyField, string keyField2, string employeeId, string msg)
        {
            //Add to see if there's an info message for this entity - and item guid
            var logitem = Results.Where(e => e.Entity == entityName && e.ItemGuid == itemGuid &&
                e.KeyField == keyField && e.KeyField2 == keyField2 && e.LogLevel == JobLoggerUtility.ProgressLogLevel.Information).Take(1).SingleOrDefault();
            if (logitem != null)
            {
                logitem.Messages.Add(msg);
            }
            else
            {
                Results.Add(new ImportLogItem(entityName, itemGuid, keyField, keyField2, employeeId, msg, JobLoggerUtility.ProgressLogLevel.Information));
            }
        }

        /// <summary>
        /// Uses the same merge rule as the other Add*Message helpers at Warning level, and sets
        /// _currentStatus only when it is empty.
        /// </summary>
        private void AddWarningMessage(string entityName, string itemGuid, string keyField, string keyField2, string employeeId, string msg)
        {
            if (string.IsNullOrEmpty(_currentStatus))
                _currentStatus = "warning";

            //Add to see if there's a warning message for this entity - and item guid
            var logitem = Results.Where(e => e.Entity == entityName && e.ItemGuid == itemGuid &&
                e.KeyField == keyField && e.KeyField2 == keyField2 && e.LogLevel == JobLoggerUtility.ProgressLogLevel.Warning).Take(1).SingleOrDefault();
            if (logitem != null)
            {
                logitem.Messages.Add(msg);
            }
            else
            {
                Results.Add(new ImportLogItem(entityName, itemGuid, keyField, keyField2, employeeId, msg, JobLoggerUtility.ProgressLogLevel.Warning));
            }
        }

        private void AddDebugMessage(string entityName, string itemGuid, string keyField, string keyField2, string employeeId, string msg)
        {
            //Add to see if there's a debug message for this entity - and item guid
            var logitem = Results.Where(e => e.Entity == entityName && e.ItemGuid == itemGuid &&
                e.KeyField == keyField && e.KeyField2 == keyField2 && e.LogLevel == JobLoggerUtility.ProgressLogLevel.Debug).Take(1).SingleOrDefault();
            if (logitem != null)
            {
                logitem.Messages.Add(msg);
            }
            else
            {
                Results.Add(new ImportLogItem(entityName, itemGuid, keyField, keyField2, employeeId, msg, JobLoggerUtility.ProgressLogLevel.Debug));
            }
        }

        /// <summary>
        /// Creates or updates the SJobStatus row keyed by Job.Job, writing the current
        /// _percentComplete, _currentStatus and the given text.
        /// </summary>
        private void UpdateJobStatus(string messageText)
        {
            // Without a saved Job there is no key for the status row, so progress shows only in
            // Results.
            if (Job == null || Job.IsNewEntity)
                return;

            var thisJobStatus = SJobStatus.GetByPrimaryKey(Job.Job);
            if (thisJobStatus == null || thisJobStatus.IsNewEntity)
            {
                thisJobStatus = SJobStatus.CreateEntity(true);
                thisJobStatus.Job = Job.Job;
            }

            // All three values are rewritten on each call, so the row holds only the latest
            // message and state.
            thisJobStatus.PercentComplete = _percentComplete.ToString();
            thisJobStatus.MessageText = messageText;
            thisJobStatus.State = _currentStatus;

            thisJobStatus.Save();
        }

        /// <summary>
        /// Adds an error entry built from the table's LoggingText template or from a default text,
        /// then one error for each entity.Errors string and, when given, the exception message. All
        /// of them merge into one Results item because they share the entity, ItemGuid and keys.
        /// </summary>
        private void LogSaveFailure(RPEntityBase entity, string keyFieldValue, string keyFieldValue2, Exception ex = null, TableInfoSettings loggingSetting = null)
        {
            string employeeId = "";
            if (loggingSetting != null && loggingSetting.IsEmployeeTable)
            {
                // Only employee tables read the ID property; on other tables [EmployeeID] is
                // replaced with an empty string.
                employeeId = entity.GetPropertySafe("ID");
            }

            // Default text used when no template applies: the entity's type name and key value,
            // for example Failed to add … item : 401.
            string messageText = string.Format("Failed to add {0} item : {1}", entity.GetTypeName(), keyFieldValue);

            if (loggingSetting != null && !string.IsNullOrEmpty(loggingSetting.LoggingText))
            {
                messageText = loggingSetting.LoggingText;
                // The template gets a Failed to add prefix, and then each placeholder is filled.
                // For example, Calc Code - [KeyField] with key REG becomes Failed to add Calc Code
                // - REG.
                messageText = string.Format("Failed to add {0}", loggingSetting.LoggingText);
                messageText = messageText.Replace("[KeyField]", keyFieldValue);
                messageText = messageText.Replace("[KeyField2]", keyFieldValue2);
                messageText = messageText.Replace("[EmployeeID]", employeeId);

                // Names are looked up only when the template contains [FirstName] and the table is
                // an employee table; that lookup also fills [LastName].
                if (messageText.Contains("[FirstName]") && loggingSetting.IsEmployeeTable)
                {
                    var eInfo = GetEmployee(employeeId);

                    // When the table being saved is EInfo itself and GetEmployee returns a record
                    // still in the New state, the entity being saved supplies the names instead.
                    if (eInfo.IsNewEntity && loggingSetting.TableName == EInfo.GetEntityName())
                        eInfo = (EInfo)entity;

                    messageText = messageText.Replace("[FirstName]", eInfo.FirstName);
                    messageText = messageText.Replace("[LastName]", eInfo.LastName);
                }
            }

            // ItemGuid is the entity's IdentityFieldValue, so failures for different rows stay
            // separate items while repeated messages for one row merge.
            AddErrorMessage(entity.GetTypeName(), entity.IdentityFieldValue, keyFieldValue, keyFieldValue2, employeeId, messageText);
            foreach (string s in entity.Errors)
            {
                AddErrorMessage(entity.GetTypeName(), entity.IdentityFieldValue, keyFieldValue, keyFieldValue2, employeeId, s);
            }
            if (ex != null)
            {
                AddErrorMessage(entity.GetTypeName(), entity.IdentityFieldValue, keyFieldValue, keyFieldValue2, employeeId, ex.Message);
            }


        }

        /// <summary>
        /// Success counterpart of LogSaveFailure. Without a LoggingText template it adds no
        /// information entry, but it turns every string in the entity's Messages into a warning
        /// either way.
        /// </summary>
        private void LogSaveMessage(RPEntityBase entity, string keyFieldValue, string keyFieldValue2, TableInfoSettings loggingSetting)
        {
            string employeeId = "";
            if (loggingSetting != null && loggingSetting.IsEmployeeTable)
            {
                employeeId = entity.GetPropertySafe("ID");
            }

            string messageText = string.Empty;

            if (loggingSetting != null && !string.IsNullOrEmpty(loggingSetting.LoggingText))
            {
                messageText = loggingSetting.LoggingText;
                // Fills placeholders the same way LogSaveFailure does, with an Added prefix. For
                // example, Pay Group - [KeyField] with key WEEKLY logs Added Pay Group - WEEKLY.
                messageText = string.Format("Added {0}", loggingSetting.LoggingText);
                messageText = messageText.Replace("[KeyField]", keyFieldValue);
                messageText = messageText.Replace("[KeyField2]", keyFieldValue2);
                messageText = messageText.Replace("[EmployeeID]", employeeId);

                if (messageText.Contains("[FirstName]") && loggingSetting.IsEmployeeTable)
                {
                    var eInfo = GetEmployee(employeeId);

                    if (eInfo.IsNewEntity && loggingSetting.TableName == EInfo.GetEntityName())
                        eInfo = (EInfo)entity;

                    messageText = messageText.Replace("[FirstName]", eInfo.FirstName);
                    messageText = messageText.Replace("[LastName]", eInfo.LastName);
                }

                // This entry sits inside the template check, so tables without a template get no
                // success entry beyond the SaveTable summary.
                AddInfoMessage(entity.GetTypeName(), entity.IdentityFieldValue, keyFieldValue, keyFieldValue2, employeeId, messageText);
            }

            // Entity Messages are logged as warnings whenever this runs, which is how rows left in
            // Skip state still appear in the log.
            foreach (string s in entity.Messages)
            {
                AddWarningMessage(entity.GetTypeName(), entity.IdentityFieldValue, keyFieldValue, keyFieldValue2, employeeId, s);
            }

        }


        /// <summary>
        /// Makes sure a rep with this name exists: a blank name does nothing, a name GetByName
        /// finds is left as it is, and otherwise a rep is created with a new CsrId. The info entry
        /// is added before the lookup, so it appears even when the rep already existed.
        /// </summary>
        public void CheckCsr(string csrName)
        {
            if (!string.IsNullOrEmpty(csrName))
            {
                AddInfoMessage(SCustomerServiceRep.GetEntityName(), "", csrName, "", "", "Adding SCustomerServiceRep");
                var csr = SCustomerServiceRep.GetByName(csrName);
                if (csr == null || csr.IsNewEntity)
                {
                    csr = SCustomerServiceRep.CreateEntity(true);
                    csr.Name = csrName;
                    csr.LastChange = DateTime.Now.ToString();
                    csr.CsrId = Guid.NewGuid().ToString();
                    if (!csr.Save())
                    {
                        LogSaveFailure(csr, csrName, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Saves converted entities one at a time and returns false if any save failed or threw.
        /// keyFieldName and additionalKeyFieldName are property names read only to fill log text.
        /// </summary>
        public bool SaveTable(List<RPEntityBase> entities, string keyFieldName, string additionalKeyFieldName = "", bool logSaves = true, bool skipSetEntityState = false)
        {
            //First, see if this table has additional logging named settings
            TableInfoSettings tableSettings = null;
            bool result = true;
            // An empty list skips the settings lookup, the summary and the progress step, and the
            // loop below does nothing, so the method returns true.
            if (entities.Count > 0)
            {
                var firstEntity = entities.First();
                // The table's settings come from the first entity's type name, so every row in the
                // list is logged with that one template.
                tableSettings = TableData.Where(t => t.TableName == firstEntity.GetTypeName()).FirstOrDefault();



                // A table without a LoggingText template gets one summary entry, such as Importing
                // 12 Items; a table with a template logs each row instead.
                if (tableSettings == null || (tableSettings != null && string.IsNullOrEmpty(tableSettings.LoggingText)))
                {
                    AddInfoMessage(firstEntity.GetTypeName(), "", "", "", "", string.Format("Importing {0} Items", entities.Count));
                }
                // Each non-empty table advances progress by one before its status update.
                _percentComplete += 1;
                string jobMessage = string.Format("Importing {0} {1} items.", entities.Count, firstEntity.GetTypeName());
                UpdateJobStatus(jobMessage);
            }


            foreach (RPEntityBase entity in entities)
            {
                // Rows in Skip state are not saved; only their Messages are logged, and result is
                // not affected.
                if (entity.CurrentEntityState == EntityBaseClass.EntityState.Skip) // Nothing to do, it's on the restricted lists...
                {
                    if (entity.Messages.Count > 0)
                    {
                        LogSaveMessage(entity, entity.GetProperty(keyFieldName),
                            (string.IsNullOrEmpty(additionalKeyFieldName) ? string.Empty : entity.GetProperty(additionalKeyFieldName))
                            , tableSettings);
                    }
                }
                else
                {
                    //Skip set entity state should be used on Non Master records with multiple line items of the same master(like Employee History)

                    try
                    {
                        // Co, the change stamp and LastChangeUser are overwritten on every saved
                        // row, so converted rows are stored under the target code whatever they
                        // held in the source.
                        entity.SetProperty("Co", Co);
                        if (!skipSetEntityState)
                        {
                            entity.CurrentEntityState = EntityBaseClass.EntityState.New;
                        }
                            
                        entity.SetProperty("LastChange", DateTime.Now.ToString());
                        entity.SetProperty("LastChangeUser", "M3 -> RP");
                        // A failed Save logs errors under the row's IdentityFieldValue and clears
                        // result, and the loop continues with the next row.
                        if (!entity.Save())
                        {
                            LogSaveFailure(entity, (!string.IsNullOrEmpty(keyFieldName) ? entity.GetProperty(keyFieldName) : ""),
                            (string.IsNullOrEmpty(additionalKeyFieldName) ? string.Empty : entity.GetProperty(additionalKeyFieldName)), null, tableSettings);
                            result = false;
                        }
                        else
                        {
                            // Success entries are written when logSaves is on or the row carries
                            // Messages, so with logSaves false a clean row leaves no per-row
                            // entry.
                            if (logSaves || entity.Messages.Count > 0)
                                LogSaveMessage(entity, (!string.IsNullOrEmpty(keyFieldName) ? entity.GetProperty(keyFieldName) : ""),
                                    (string.IsNullOrEmpty(additionalKeyFieldName) ? string.Empty : entity.GetProperty(additionalKeyFieldName)), tableSettings);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception from one row is logged with its message and does not stop
                        // the remaining rows.
                        LogSaveFailure(entity, entity.GetProperty(keyFieldName),
                            (string.IsNullOrEmpty(additionalKeyFieldName) ? string.Empty : entity.GetProperty(additionalKeyFieldName))
                            , ex, tableSettings);
                        result = false;
                    }
                }

            }

            // Returns true only if no row failed or threw; ConvertCompanyRecord does not read this
            // value.
            return result;

        }

        /// <summary>
        /// Bulk-inserts a converted table, its PSD tax codes converted first (ConvertPSDTaxCodes).
        /// Exceptions are logged under the fixed entity name "Etax", whatever the table.
        /// </summary>
        public bool SaveDataTableInBulk(string tableName, DataTable dt)
        {
            // result turns false only when an exception is thrown; messages returned by
            // BulkInsertItems are logged as errors but leave it true.
            var result = true;
            try
            {
                TableInfoSettings tableSettings = null;

                // With no rows, the table still goes through PSD conversion and BulkInsertItems,
                // but without the summary, the progress step or the status update.
                if (dt.Rows.Count > 0)
                {
                    // Settings are found by the table name passed in; Take(1).SingleOrDefault
                    // yields the first matching entry.
                    tableSettings = TableData.Where(t => t.TableName == tableName).Take(1).SingleOrDefault();

                    if (tableSettings == null || (tableSettings != null && string.IsNullOrEmpty(tableSettings.LoggingText)))
                    {
                        AddInfoMessage(tableName, "", "", "", "", string.Format("Importing {0} Items", dt.Rows.Count));
                    }
                    _percentComplete += 1;
                    string jobMessage = string.Format("Importing {0} {1} items.", dt.Rows.Count, tableName);
                    UpdateJobStatus(jobMessage);
                }

                // ConvertPSDTaxCodes changes the rows of dt in place, so its return value is not
                // needed here.
                ConvertPSDTaxCodes(tableName, dt);

                //Save this table.
                var logMessages = RPCollectionUtility.BulkInsertItems(tableName, dt);
                // Each message from BulkInsertItems becomes an error entry with KeyField Bulk
                // Insert, and these merge into one item per table.
                foreach (string s in logMessages)
                {
                    AddErrorMessage(tableName, "", "Bulk Insert", "", "", s);
                }
            }
            catch (Exception ex)
            {
                result = false;
                AddErrorMessage("Etax", "", "Bulk Insert", "", "", ex.Message + " : " + ex.StackTrace);
            }

            return result;
        }

        /// <summary>
        /// When the company has PSD conversion maps, replaces the M3 tax codes of the table's rows
        /// with ReadyPay codes whose date range covers the row. Which rule applies depends on the
        /// columns the table has.
        /// </summary>
        private DataTable ConvertPSDTaxCodes(string tableName, DataTable dt)
        {
            // The maps are fetched for RemoteCo on every call, including every call made through
            // the wrapped ReadRows in SaveDataReaderInBulk. With no maps, the table is returned
            // untouched.
            var maps = M3_CTax.GetPSDConversionMaps(RemoteCo);
            if (maps.Count > 0)
            {
                // This one information entry per table shows that maps existed, whether or not any
                // row changed.
                AddInfoMessage(tableName, "", "", "", "", string.Format("Processing PSD Conversons"));

                //CTaxLiability
                if (dt.Columns.Contains(CTax.DBFieldName.Filing.ToString()))
                {
                    // The rule is chosen by the first column found: Filing, then GroupName, then
                    // TaxCode; tables with none of these are left as they are.
                    foreach (DataRow dr in dt.Rows)
                    {
                        // A map applies only when its range encloses the row's whole span from
                        // StartDate to EndDate, so a row whose span crosses two maps matches
                        // neither.
                        var map = maps.Where(p => p.M3Code == dr[CTax.DBFieldName.Filing.ToString()].ToString()
                            && p.StartDate.ToDate() <= dr[CTax.DBFieldName.StartDate.ToString()].ToString().ToDate()
                            && p.EndDate.ToDate() >= dr[CTax.DBFieldName.EndDate.ToString()].ToString().ToDate()
                            ).FirstOrDefault();

                        // FirstOrDefault returns null when no map matches; such a row keeps
                        // its code.
                        if (map != null && !string.IsNullOrWhiteSpace(map.RPCode))
                        {
                            dr[CTax.DBFieldName.Filing.ToString()] = map.RPCode;
                        }
                    }
                }
                else if (dt.Columns.Contains(CJEntries.DBFieldName.GroupName.ToString()))
                {
                    // In this branch the GroupName column supplies the value that is read as a
                    // date and compared with the map range, and only rows of Type T are changed.
                    foreach (DataRow dr in dt.Rows)
                    {
                        var map = maps.Where(p => p.M3Code == dr[EPayHistDetail.DBFieldName.TaxCode.ToString()].ToString()
                            && p.StartDate.ToDate() <= dr[CJEntries.DBFieldName.GroupName.ToString()].ToString().ToDate()
                            && p.EndDate.ToDate() >= dr[CJEntries.DBFieldName.GroupName.ToString()].ToString().ToDate()
                            ).FirstOrDefault();

                        // The TaxCode and Type column names come from EPayHistDetail, so this
                        // branch needs those columns as well as GroupName.
                        if (dr[EPayHistDetail.DBFieldName.Type.ToString()].ToString() == "T" && map != null && !string.IsNullOrWhiteSpace(map.RPCode))
                        {
                            dr[EPayHistDetail.DBFieldName.TaxCode.ToString()] = map.RPCode;
                        }
                    }

                }
                else if (dt.Columns.Contains(EPayHistDetail.DBFieldName.TaxCode.ToString()))
                {
                    // A TaxCode column without a Type column leaves the table unchanged, since the
                    // rule below reads Type from each row.
                    if (dt.Columns.Contains(EPayHistDetail.DBFieldName.Type.ToString()))
                    {
                        //EPayHistDetail

                        foreach (DataRow dr in dt.Rows)
                        {
                            // Pay history detail rows are matched by CheckDate, which must fall
                            // within the map's start and end dates, both ends included.
                            var map = maps.Where(p => p.M3Code == dr[EPayHistDetail.DBFieldName.TaxCode.ToString()].ToString()
                                && p.StartDate.ToDate() <= dr[EPayHistDetail.DBFieldName.CheckDate.ToString()].ToString().ToDate()
                                && p.EndDate.ToDate() >= dr[EPayHistDetail.DBFieldName.CheckDate.ToString()].ToString().ToDate()
                                ).FirstOrDefault();

                            // For example, a row of Type T whose TaxCode equals a map's M3Code and
                            // whose CheckDate lies inside that map's range gets map.RPCode; the
                            // same row with another Type keeps its code.
                            if (dr[EPayHistDetail.DBFieldName.Type.ToString()].ToString() == "T" && map != null && !string.IsNullOrWhiteSpace(map.RPCode))
                            {
                                dr[EPayHistDetail.DBFieldName.TaxCode.ToString()] = map.RPCode;
                            }
                        }
                    }
                }

            }
            // Returns the same DataTable instance, now holding the replaced codes.
            return dt;
        }

        /// <summary>
        /// Counts the source rows only for the status text, then streams the rows straight into
        /// ReadyPay, their PSD tax codes converted as SaveDataTableInBulk does. It always returns
        /// true: failures are logged only.
        /// </summary>
        public bool SaveDataReaderInBulk(string tableName, BulkConversionHelperItem helper)
        {
            //Should be able to loop by th data reader and then save in bulk -- This should be way faster than the serial save version of this
            long rows = 0;
            // The count query runs on helper.FromConnectionName, and its result feeds only the
            // status text; when the query returns null, the count stays 0.
            var dtCount = CommonDataProvider.Instance.GetDataTable(helper.CountQuery.ToString(), helper.CountQuery.WhereClauseParameters, false, helper.FromConnectionName);
            if (dtCount != null)
            {
                // Only the first row of the count result is read, through a column named
                // ItemCount.
                var dr = dtCount.Rows[0];
                rows = System.Convert.ToInt64(dr["ItemCount"].ToString());
            }

            string jobMessage = string.Format("Importing {0} {1} items.", helper.TableName, rows);
            UpdateJobStatus(jobMessage);
            
            // The same text goes into Results, so each streamed table gets one information entry
            // whatever its LoggingText.
            AddInfoMessage(tableName, "", "", "", "", jobMessage);
            // Progress advances after the status update, so the status row shows the value from
            // before this table.
            _percentComplete += 1;

            var result = true;

            try
            {
                // The original ReadRows delegate is captured first so that the replacement calls
                // it rather than itself. Whatever it returns then passes through
                // ConvertPSDTaxCodes before BulkInsertItems writes it.
                var readRows = helper.ReadRows;
                helper.ReadRows = () => ConvertPSDTaxCodes(tableName, readRows());
                //Save this table.
                var logMessages = RPCollectionUtility.BulkInsertItems(helper.TableName, helper);
                // Returned messages are logged under tableName, while an exception is logged under
                // helper.TableName.
                foreach (string s in logMessages)
                {
                    AddErrorMessage(tableName, "", "Bulk Insert", "", "", s);
                }
            }
            catch (Exception ex)
            {
                AddErrorMessage(helper.TableName, "", "Bulk Insert", "", "", ex.Message);
            }

            return result;
        }


        #endregion
        /// <summary>
        /// Looks the id up in Employees first, then among the stored EInfo rows by Co and id. When
        /// the lookup returns null, it returns a new EInfo with both names set to Unknown, so
        /// callers can read names without a null check.
        /// </summary>
        public EInfo GetEmployee(string id)
        {
            var e = Employees.Where(x => x.Id == id).Take(1).SingleOrDefault();

            //If it's not found in the list, it's pretty scandalous -- BUT, it could be legit as they are savings employees in the middle of their conversion
            if (e == null)
            {
                // The fallback query uses Co, so only employees already stored under the target
                // code are found.
                e = EInfo.GetByPrimaryKey(Co, id);
                // A record loaded here is cached only when it exists, so later messages for the
                // same id skip the query.
                if (e != null && e.IsExistingEntity)
                {
                    Employees.Add(e);
                }
            }

            //Just in case - Make sure there is always an employee to return
            if (e == null)
            {
                // The placeholder record is not added to Employees, so a missing id is queried
                // again for each message.
                e = new EInfo();
                e.FirstName = "Unknown";
                e.LastName = "Unknown";
            }

            return e;
        }

        /// <summary>
        /// Cache that GetEmployee uses; ConvertCompanyRecord replaces it after saving EInfo, and a
        /// caller may set it beforehand.
        /// </summary>
        public List<EInfo> Employees
        {
            get { return _employees; }
            set { _employees = value; }
        }



        /// <summary>
        /// Per-table log settings, built once on first read. Each entry holds an entity name and,
        /// optionally, a LoggingText template whose [KeyField], [KeyField2], [EmployeeID],
        /// [FirstName] and [LastName] placeholders LogSaveFailure and LogSaveMessage fill in.
        /// Tables listed without text log only a summary count, warnings and failures.
        /// </summary>
        public List<TableInfoSettings> TableData
        {
            get
            {
                if (_tableData == null)
                {
                    _tableData = new List<TableInfoSettings>();
                    // Lookups take the first entry whose name equals the entity's type name, so an
                    // entity missing from this list behaves like one listed without text.
                    _tableData.Add(new TableInfoSettings(C401kFund.GetEntityName(), "401k Fund - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(C401kMatch.GetEntityName(), "401k Match Settings"));
                    _tableData.Add(new TableInfoSettings(C401kSource.GetEntityName(), "401k Source - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(C401kStatus.GetEntityName(), "401k Status - [KeyField]"));

                    _tableData.Add(new TableInfoSettings(CAccr.GetEntityName(), "Accrual - [KeyField]"));
                    // A template can hold two keys, filled from the two key field names SaveTable
                    // receives for that table.
                    _tableData.Add(new TableInfoSettings(CAccrChart.GetEntityName(), "Accrual [KeyField] Chart : [KeyField2] Months of Service"));
                    _tableData.Add(new TableInfoSettings(CAgency.GetEntityName(), "Agency - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CAutoPost.GetEntityName(), "AutoPost - [KeyField] [KeyField2]"));
                    _tableData.Add(new TableInfoSettings(CBankAccount.GetEntityName(), "Bank Account - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CBilling.GetEntityName(), "Company Billing Info"));
                    _tableData.Add(new TableInfoSettings(CBillingCommission.GetEntityName(), "Billing Commision [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CBillingDetail.GetEntityName(), "Billing Product [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CCalcCodes.GetEntityName(), "Calc Code - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CCalendar.GetEntityName(), "Calendar - [KeyField] [KeyField2]"));
                    _tableData.Add(new TableInfoSettings(CCalendarDetail.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(CCalendarSchedule.GetEntityName(), "Calendar Schedule - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CCalendarScheduleDetail.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(CCalendarScheduleMove.GetEntityName(), "Calendar Schedule Moves - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CCheckAttribute.GetEntityName(), "Company Check Attribute - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CCheckAttributeDetail.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(CChildEnumFilter.GetEntityName(), "Child Enum Filter - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CCodeGroup.GetEntityName(), "Code Group - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CCodeGroupDetail.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(CDed.GetEntityName(), "Company Deduction - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CDept1.GetEntityName(), "Level 1 Cost Center - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CDept2.GetEntityName(), "Level 2 Cost Center - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CDept3.GetEntityName(), "Level 3 Cost Center - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CDept4.GetEntityName(), "Level 4 Cost Center - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CDept5.GetEntityName(), "Level 5 Cost Center - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CEarn.GetEntityName(), "Earning - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CEEOClass.GetEntityName(), "EEOClass - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CEmpFilter.GetEntityName(), "Filter - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CEmpStatus.GetEntityName(), "Employee Status - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CEmpType.GetEntityName(), "Employee Type - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CEthnicity.GetEntityName(), "Ethnicity Type - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CEventCodes.GetEntityName(), "Event Code - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CForm1099Setup.GetEntityName(), "1099 Setup - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CForm1099SetupDetail.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(CFreq.GetEntityName(), "Frequency Code - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CGeoPref.GetEntityName(), "Geological Preference - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CGLAccounts.GetEntityName(), "GL Accounts - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CGLRules.GetEntityName(), "GL Rules - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CInfo.GetEntityName(), "Company Record"));
                    _tableData.Add(new TableInfoSettings(CInsPlan.GetEntityName(), "Insurance Plan - [KeyField] [KeyField2]"));
                    _tableData.Add(new TableInfoSettings(CInsPlanRate.GetEntityName(), "Insurance Rates - [KeyField] [KeyField2]"));
                    _tableData.Add(new TableInfoSettings(CInterviewType.GetEntityName(), "Interview Type - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CJEntries.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(CJob.GetEntityName(), "Job Code - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CLookup.GetEntityName(), "Report Lookup Code - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CMiscCheckHist.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(CNotes.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(CPayGrades.GetEntityName(), "Pay Grade - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CPayGroups.GetEntityName(), "Pay Group - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CPayrollGroup.GetEntityName(), "Payroll Group - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CPosition.GetEntityName(), "Position - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CRaiseReasons.GetEntityName(), "Raise Reason - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CRateCodes.GetEntityName(), "Rate Code - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CRefTypes.GetEntityName(), "Ref Type - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CReviewCodes.GetEntityName(), "Review Code - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CScripting.GetEntityName(), "Scripting - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CService.GetEntityName(), "Company Service - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CShiftCodes.GetEntityName(), "Shift Code - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CSkillCodes.GetEntityName(), "Skill Code - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CSupervisors.GetEntityName(), "Supervisor - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CTax.GetEntityName(), "Company Tax Code - [KeyField]  Start Date: [KeyField2]"));
                    _tableData.Add(new TableInfoSettings(CTaxFiling.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(CTaxFilingConfig.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(CTaxForm.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(CTaxLiability.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(CTermReasons.GetEntityName(), "Term Reason - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CTestCodes.GetEntityName(), "Test Code - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CTransfer.GetEntityName(), "Transfer - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CUnions.GetEntityName(), "Union Code - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CWCCodes.GetEntityName(), "Workers Comp Code - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(CWCRates.GetEntityName(), "Workers Comp Rate [- KeyField] [KeyField2]"));

                    // Employee templates use [LastName] and [FirstName], which are filled through
                    // GetEmployee only when the settings report IsEmployeeTable.
                    _tableData.Add(new TableInfoSettings(E401k.GetEntityName(), "Employee 401k Setup - [LastName], [FirstName]"));
                    _tableData.Add(new TableInfoSettings(EAccr.GetEntityName(), "Employee Accrual - [LastName], [FirstName] - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(EAccrHist.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(EAutoPay.GetEntityName(), "Employee Auto Pay - [LastName], [FirstName] - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(ECheckAttribute.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(EDed.GetEntityName(), "Employee Deduction - [LastName], [FirstName] - [KeyField] Start Date: [KeyField2]"));
                    _tableData.Add(new TableInfoSettings(EDep.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(EDept.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(EDirDep.GetEntityName(), "Employee Direct Deposit - [LastName], [FirstName] Priority: [KeyField] Start Date: [KeyField2]"));
                    _tableData.Add(new TableInfoSettings(EEdu.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(EEmerg.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(EEvent.GetEntityName(), "Employee Event - [LastName], [FirstName] Date: [KeyField]"));
                    _tableData.Add(new TableInfoSettings(EFringe.GetEntityName(), "Employee Fringe Earning - [LastName], [FirstName] - [KeyField]"));
                    // The EInfo template also names [EmployeeID], which is read from the saved
                    // entity's ID property on employee tables.
                    _tableData.Add(new TableInfoSettings(EInfo.GetEntityName(), "Employee [LastName], [FirstName] [EmployeeID]"));
                    _tableData.Add(new TableInfoSettings(EIns.GetEntityName(), "Employee Insurance - [LastName], [FirstName] - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(EInsCoveredDep.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(ELaborDist.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(EPayEntry.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(EPayEntryDetail.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(EPayHist.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(EPayHistDetail.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(EPayManual.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(EPayManualDetail.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(EPayPrecalc.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(EPayPrecalcDetail.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(EPicture.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(EPrevEmpl.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(ERate.GetEntityName(), "Employee Rate [LastName], [FirstName] - [KeyField] Start Date: [KeyField2]"));

                    _tableData.Add(new TableInfoSettings(EReview.GetEntityName()));
                    _tableData.Add(new TableInfoSettings(ESkill.GetEntityName(), "Employee Skill [LastName], [FirstName] - [KeyField]"));
                    _tableData.Add(new TableInfoSettings(ETax.GetEntityName(), "Employee Tax [LastName], [FirstName] - [KeyField] Start Date: [KeyField2]"));
                    _tableData.Add(new TableInfoSettings(EWorkComp.GetEntityName()));

                    // RRWReport is the only report-writer entity listed here.
                    _tableData.Add(new TableInfoSettings(RRWReport.GetEntityName(), "Report Writer Report [KeyField]"));

                }
                return _tableData;
            }
        }
    }
}
