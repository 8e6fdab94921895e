/*
 * Evaluates employee eligibility rules for a payroll calendar and applies what they find. For
 * qualifying employees it stamps 401k, health insurance or position eligibility, opens accrual
 * records, or offers benefit packages. It also releases accruals from probation and ends accruals
 * for employees who no longer qualify. Process is the entry point: it fixes the effective date,
 * loads the rules of the requested type, filters them by accrual blocks, payroll-phase flags and
 * evaluation frequency, and hands each remaining rule to ProcessEligibility. It then runs
 * ProcessAccrualProbation (after payroll calculation only) and ProcessAccrualInEligibility. All
 * methods share the Results log list created by Process, the item-code and employee filters stored
 * by Process, and the lazily loaded Company and Calendar; Precalc flows into every data query and
 * holds back eligibility logs for accruals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SelleNex.KYSSEntities.Entity;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSSQL;
using System.Web;
using System.Net.Mail;

namespace SelleNex.JobProcessors.JobHelpers
{
    /// <summary>
    /// Holds the run settings (Co, EffectiveDate, the payroll-phase flags, Precalc, CalendarID) and
    /// the caches they drive. Callers set these before calling Process, because Company and
    /// Calendar are loaded once from them and then kept.
    /// </summary>
    public class CompanyEligibilityUtility
    {
        /// <summary>
        /// Cache behind Company; stays null until the property is first read or assigned.
        /// </summary>
        private CInfo _company = null;
        /// <summary>
        /// Cache behind Calendar; once filled it is reused, so later changes to CalendarID or Co do
        /// not reload it unless Calendar is set back to null.
        /// </summary>
        private CCalendar _calendar = null;
        private SJobClass _jobClass = null;
        /// <summary>
        /// Set only by Process from its itemCode argument and read as a filter by the other
        /// methods; null or empty means every item.
        /// </summary>
        private string _itemCode = null;
        /// <summary>
        /// Set only by Process from its employeeId argument; null or empty means every employee,
        /// otherwise queries and probation rows are narrowed to this one id.
        /// </summary>
        private string _employeeId = null;
        /// <summary>
        /// Starts as empty so that Calendar falls back to the company's calendar; the same value is
        /// also copied into each eligibility log's CalendarId, so a run without an explicit id
        /// writes an empty CalendarId.
        /// </summary>
        private string _calendarID = "";

        /// <summary>
        /// The defaults describe a plain save run: with both phase flags false, every rule is
        /// evaluated and frequency throttling is off.
        /// </summary>
        public CompanyEligibilityUtility()
        {
            IsAfterPayrollCalc = false;
            IsBeforePayrollCalc = false;
            // DateTime.MinValue is a sentinel that Process replaces with the calendar's check date
            // on the first call.
            EffectiveDate = DateTime.MinValue;
        }

        /// <summary>
        /// Passed to the company lookup and to the frequency, accrual and benefit lookups.
        /// ProcessEligibility overwrites it with each rule's own Co before it does any work.
        /// </summary>
        public string Co { get; set; }

        /// <summary>
        /// Process replaces this with a new list on every call and returns it. The other public
        /// methods only append to it, so they throw a NullReferenceException if called before
        /// Process has run or Results has been assigned.
        /// </summary>
        public List<JobLoggerUtility> Results { get; set; }

        /// <summary>
        /// Date used for the employee query, the benefit package list, active insurance, deduction
        /// and fringe lookups, and accrual record lookups. Once Process has filled it from the
        /// calendar, later calls on the same instance keep that date.
        /// </summary>
        public DateTime EffectiveDate { get; set; }

        /// <summary>
        /// True while payroll calculation is being prepared; only rules flagged
        /// EvaluateBeforeCheckCalc run, subject to their evaluation frequency.
        /// </summary>
        public bool IsBeforePayrollCalc { get; set; }

        /// <summary>
        /// True after payroll calculation; only rules flagged EvaluateAfterCheckCalc run, and
        /// probation release is evaluated as well.
        /// </summary>
        public bool IsAfterPayrollCalc { get; set; }

        /// <summary>
        /// The first read loads the company by Co and caches it. A null result is not cached, so
        /// the next read tries again. A non-null company stays cached even if Co changes later.
        /// </summary>
        public CInfo Company 
        {
            get 
            {
                if(_company == null) 
                {
                    _company = CInfo.GetByPrimaryKey(Co);
                }
                return _company;
            }
            set 
            {
                _company = value;
            }
        }

        /// <summary>
        /// Explicit calendar id; when set before Calendar is first read, it takes priority over the
        /// company's default calendar.
        /// </summary>
        public string CalendarID 
        {
            get 
            {
                return _calendarID;
            }
            set
            {
                _calendarID = value;
            }
        }

        /// <summary>
        /// Resolves the calendar whose check date, block flags and process value drive the run.
        /// </summary>
        public CCalendar Calendar
        {
            get 
            {
                if(_calendar == null) 
                {
                    // An explicit CalendarID wins; otherwise the company's CalendarId is used,
                    // which needs Company to load successfully.
                    if(!string.IsNullOrEmpty(_calendarID))
                    {
                        _calendar = CCalendar.GetByIdentityField(_calendarID);
                    }
                    else
                    {
                        _calendar = CCalendar.GetByIdentityField(Company.CalendarId);
                    }
                }
                return _calendar;
            }
            set 
            {
                _calendar = value;
            }
        }

        /// <summary>
        /// Lazily loaded job class record with a fixed key; in this class it is read only by
        /// ReportErrorMessage, for the address that failure mail goes to.
        /// </summary>
        public SJobClass JobClass 
        {
            get 
            {
                if(_jobClass == null) 
                {
                    _jobClass = SJobClass.GetByPrimaryKey("CompanyEligibility.Net");

                }
                return _jobClass;
            }
        }

        /// <summary>
        /// Passed to GetDataTable and to every EAccr query, and copied onto each EAccr that is
        /// saved. When true, Process evaluates only Accrual rules, and accrual eligibility,
        /// probation and ineligibility logs are not written after a successful save.
        /// </summary>
        public bool Precalc {get;set;}


        /// <summary>
        /// Runs one evaluation pass and returns the log lines it collected. Rules are loaded for
        /// eligibilityType. Accrual probation (after payroll only) and accrual ineligibility run
        /// when the type is empty or Accrual. itemCode and employeeId narrow the work to one item
        /// or one employee.
        /// </summary>
        public List<JobLoggerUtility> Process(string eligibilityType, string itemCode = "", string employeeId = "")
        {
            // The date is taken from the calendar only while it still holds the sentinel, so a
            // caller-supplied EffectiveDate is kept.
            if(EffectiveDate == DateTime.MinValue)
            {
                EffectiveDate = Calendar.CheckDate.ToDate();
            }
            // A fresh log list for each call; ProcessEligibility and the accrual helpers below add
            // to this same list.
            Results = new List<JobLoggerUtility>();

            string msg = "";
            
            // Header lines are written only for the filters actually supplied, so a run with no
            // filters logs no header.
            if(!string.IsNullOrEmpty(eligibilityType))
            {
                msg = string.Format("Process Called for EligibilityType: {0} ", eligibilityType);
                Results.Add(new JobLoggerUtility(msg));
            }
            // Stored in fields because ProcessEligibility and the accrual helpers read the filters
            // from there, not from parameters.
            _itemCode = itemCode;
            if(!string.IsNullOrEmpty(_itemCode))
            {
                msg = string.Format("Process Called for Item: {0} ", _itemCode);
                Results.Add(new JobLoggerUtility(msg));
            }
            _employeeId = employeeId;
            if(!string.IsNullOrEmpty(_employeeId))
            {
                msg = "Process Called for Employee: "+ _employeeId;
                Results.Add(new JobLoggerUtility(msg));
            }
            
            // Each rule is handled independently; a rule that is skipped or fails does not stop
            // the others.
            List<CEmployeeEligibility> eligibilityList = CEmployeeEligibility.GetList(Co, eligibilityType);
            foreach(CEmployeeEligibility entity in eligibilityList) {
                // When the calendar blocks accruals (partially or fully), Accrual rules are
                // skipped before any evaluation. Rules of other types still run.
                if(entity.EligibilityType.EqualsIgnoreCase("Accrual"))
                {
                    if(Calendar.BlockAccruals.ToBool() || Calendar.FullyBlockAccruals.ToBool()) 
                    {
                        Results.Add(new JobLoggerUtility("Accruals blocked: Eligibility will not be evaluated for "+entity.Name));                        
                        continue;
                    }
                }
                // In a precalc run only Accrual rules get past this test; other types are left for
                // the real run.
                if(!Precalc || entity.EligibilityType.EqualsIgnoreCase("Accrual"))
                {
                    ///need to not skip evaluation here even if not beforePayroll or afterPayroll this is because if they just save without running payroll the status still needs to
                    ///be reevaluated   
                    if(!IsAfterPayrollCalc && !IsBeforePayrollCalc || (IsBeforePayrollCalc && entity.EvaluateBeforeCheckCalc.ToBool() ||  IsAfterPayrollCalc && entity.EvaluateAfterCheckCalc.ToBool()))     
                    {
                        // Frequency throttling applies only in a payroll-phase run. Example: a
                        // rule with EvaluationFrequency set is checked against its frequency when
                        // IsAfterPayrollCalc is true, but is evaluated unconditionally on a plain
                        // save.
                        bool hasFrequency = !string.IsNullOrEmpty(entity.EvaluationFrequency) && (IsBeforePayrollCalc || IsAfterPayrollCalc);

                        if(hasFrequency)
                        {
                            DateTime lastCheck = entity.LastCheck.ToDate();
                            // A rule that has never been checked (LastCheck empty or MinValue) is
                            // evaluated at once, whatever its frequency.
                            if(lastCheck > DateTime.MinValue)
                            {
                                bool check = true;
                                // The frequency is looked up under the rule's own Co, not the
                                // instance's Co.
                                CFreq freq = CFreq.GetByPrimaryKey(entity.Co, entity.EvaluationFrequency);
                                // If the named frequency does not load, check stays true and the
                                // rule is evaluated rather than skipped.
                                if(freq != null && freq.IsExistingEntity)
                                {
                                    check = freq.IsTimeForEvent(lastCheck, Calendar, Company.NextCalendarEntry, true);
                                }
                                // When the frequency says the event is not due, the rule is
                                // skipped and its LastCheck is left unchanged, so it is tested
                                // again on the next run.
                                if(!check)
                                {
                                msg = string.Format("Skipping Eligibility Rule - {0}: Not Time Yet.", entity.Name);
                                    Results.Add(new JobLoggerUtility(msg));
                                    continue;
                                }
                            }
                        }
                        // The boolean result is not examined here; any failure shows only in
                        // Results.
                        ProcessEligibility(entity);
                        // LastCheck is stamped with the calendar check date only in a
                        // payroll-phase run, and it is stamped even when ProcessEligibility
                        // reported failure. The frequency test above reads this stamp next time.
                        if(IsBeforePayrollCalc || IsAfterPayrollCalc) 
                        {
                            // Uses the calendar's check date, not EffectiveDate, so a
                            // caller-supplied effective date does not move the frequency clock.
                            entity.LastCheck = Calendar.CheckDate;
                            entity.Save();
                        }
                    }
                }
            }
                //need to put this above the not eligible processing so we can take the hours out if not prorated
                if(IsAfterPayrollCalc)
                {
                    // Probation release is tied to the after-payroll phase and to runs that cover
                    // accruals (type empty or Accrual).
                    if(string.IsNullOrEmpty(eligibilityType) || eligibilityType.EqualsIgnoreCase("Accrual"))
                    {
                        ProcessAccrualProbation();
                    }
                }
            // Ineligibility runs in every mode for empty or Accrual types. It comes after the rule
            // loop and the probation step, so records created or released above are already saved.
            if(string.IsNullOrEmpty(eligibilityType) || eligibilityType.EqualsIgnoreCase("Accrual"))
            {
                ProcessAccrualInEligibility();
            }
            // Returns the same list that Results holds.
            return Results;
        }



        /// <summary>
        /// Applies one rule. It loads the items linked to the rule, fetches the employees the rule
        /// currently selects, and updates each according to the rule's type. It returns false if
        /// the company does not load, if more than one position uses the rule, or if the employee
        /// query throws. It returns true when an item filter leaves no benefit package, and true at
        /// the end otherwise.
        /// </summary>
        public bool ProcessEligibility(CEmployeeEligibility entity)
        {

            Co = entity.Co; //<-- this lets us process multiple dbs

            string msg = string.Format("ProcessEligibility Called for EligibilityType: {0} - {1}", entity.EligibilityType, entity.Name);
                    Results.Add(new JobLoggerUtility(msg));

            // Company is read through the lazy property, so with a cached company this check
            // depends on whatever was loaded first.
            if(Company == null)
            {
                msg = "Company failed to load loaded.";
                Results.Add(new JobLoggerUtility(msg,JobLoggerUtility.ProgressLogLevel.Warning));
                return false;
            }

            msg = "Start Processing Eligibility : "+ entity.Name;
                    Results.Add(new JobLoggerUtility(msg));

            // Nothing below sets this to false, so reaching the end always returns true; failures
            // of individual saves are reported only as log lines.
            bool success = true;

            // The linked items are stored on the rule object itself; the per-type branches below
            // iterate these collections.
            if(entity.EligibilityType.EqualsIgnoreCase("Benefits"))
            {
                entity.RelatedBenefitPackages = CBenefitPackage.GetPackagesByEligibilityCode(entity.Co, entity.Name, EffectiveDate);
                
                // With an item filter, only the package whose name matches (ignoring case) is
                // kept. If none matches, the rule is treated as done and no employee query runs.
                if(!string.IsNullOrEmpty(_itemCode))
                {
                    entity.RelatedBenefitPackages = entity.RelatedBenefitPackages.Where(p=>p.PackageName.EqualsIgnoreCase(_itemCode)).ToList();
                    if(entity.RelatedBenefitPackages == null || entity.RelatedBenefitPackages.Count == 0)
                    {
                        // Returns success, not failure, when nothing matches the filter.
                        return true;
                    }
                }
            }
            else if(entity.EligibilityType.EqualsIgnoreCase("Accrual"))
            {
                // Unlike benefits, an accrual list emptied by the filter does not stop processing.
                // The query still runs, but the per-accrual loop then has nothing to apply.
                entity.RelatedAccruals = CAccr.GetAccrualsByEligibilityRules(entity.Co, entity.Name);                
                if(!string.IsNullOrEmpty(_itemCode))
                {
                    // Matches on Bcode, ignoring case.
                    entity.RelatedAccruals = entity.RelatedAccruals.Where(a=>a.Bcode.EqualsIgnoreCase(_itemCode)).ToList();
                }
            }
            else if(entity.EligibilityType.EqualsIgnoreCase("Position"))
            {
                // A position rule must map to exactly one position after filtering, because each
                // qualifying row is assigned to a single position below.
                entity.RelatedPositions = CPosition.GetPositionsByEligibilityRules(entity.Co, entity.Name);
                if(!string.IsNullOrEmpty(_itemCode))
                {
                    entity.RelatedPositions = entity.RelatedPositions.Where(a=>a.PositionCode.EqualsIgnoreCase(_itemCode)).ToList();
                }
                // Counted after the item-code filter, so a filter can bring a shared rule down to
                // one position.
                if(entity.RelatedPositions.Count() > 1)
                {

                    msg = string.Format("Eligibility Type is in use by more than one position, this is an invalid setup. Only one position can use a given eligibility code");
                    Results.Add(new JobLoggerUtility(msg, JobLoggerUtility.ProgressLogLevel.Error)); 
                    return false;
                }
            }
            #region sql
            // Built only to write the SQL to the debug log; the rows actually used come from
            // GetDataTable, which also receives Precalc.
            SQLSelectQuery query = entity.GetEmployeeQuery(Company, EffectiveDate.ToShortDateString(), _employeeId);
            Results.Add(new JobLoggerUtility(query.ToString(), JobLoggerUtility.ProgressLogLevel.Debug));
            System.Data.DataTable dt = null;

            try
            {
                // The same company, date and employee filter as the logged query, plus the Precalc
                // flag.
                dt = entity.GetDataTable(Company, EffectiveDate.ToShortDateString(), _employeeId, Precalc);
                
            }
            catch(Exception ex)
            {
                // A failed query writes three error lines (caption, message, stack trace) and ends
                // the rule with no employee changes.
                Results.Add(new JobLoggerUtility("Failed to GetDataTable", JobLoggerUtility.ProgressLogLevel.Error)); 
                Results.Add(new JobLoggerUtility(ex.Message, JobLoggerUtility.ProgressLogLevel.Error)); 
                Results.Add(new JobLoggerUtility(ex.StackTrace, JobLoggerUtility.ProgressLogLevel.Error)); 
                // Process ignores this false result and carries on with the next rule.
                return false;
            }

            #endregion

            // Dispatch uses the upper-cased type, so matching here ignores case like
            // EqualsIgnoreCase elsewhere. A type with no case below makes no changes and still
            // logs completion.
            switch(entity.EligibilityType.ToUpper())
            {
                

                // These three types share one loop; each qualifying row is marked eligible by
                // setting a date or a position on the employee.
                case "401K":
                case "HEALTHINSURANCE":
                case "POSITION":
                {
                    #region Update 401k, HealthInsurance and Position Status

                    // Each returned row is treated as a newly eligible employee, and the log
                    // records the change as Not Eligible to Eligible.
                    if(dt != null && dt.Rows.Count > 0)
                    {
                        foreach(DataRow row in dt.Rows)
                        {                        
                            // The employee entity is bound straight from the query row, so the row
                            // must carry the employee columns.
                            EInfo workerComp = EInfo.DataBind(row);
                            msg = string.Format("Employee {0} {1} is now Eligible.", workerComp.FirstName,  workerComp.LastName);
                            Results.Add(new JobLoggerUtility(msg));

                            // The eligibility date is derived by the rule from the calendar check
                            // date and the employee's data; it is used as the stored date, as the
                            // position start, and in the log.
                            DateTime effectiveDate = entity.GetEligibilityDate(Calendar.CheckDate.ToShortDate(), workerComp);

                            if(entity.EligibilityType.EqualsIgnoreCase("401K"))
                            {
                                workerComp.Ee401kEligibleDate = effectiveDate.ToShortDateString();
                            }
                            else if(entity.EligibilityType.EqualsIgnoreCase("HealthInsurance"))
                            {
                                workerComp.HealthInsuranceEligibleDate = effectiveDate.ToShortDateString();
                            }
                            else if(entity.EligibilityType.EqualsIgnoreCase("Position"))
                            {
                                // The target position comes from the NewPosition column of the
                                // query row. It is compared with PositionCode exactly
                                // (case-sensitive), unlike the item-code filter above.
                                var newPosition = row["NewPosition"].ToString();
                                
                                // RelatedPositions holds at most one entry at this point because
                                // of the count check above.
                                CPosition position = entity.RelatedPositions.Where(c=>c.PositionCode == newPosition).Take(1).SingleOrDefault();
                                
                                msg = string.Format("Settting Employee Position to {0} - {1}.", position.PositionCode, position.Title);
                                Results.Add(new JobLoggerUtility(msg));
                                workerComp.PositionCode  = position.PositionCode;
                                workerComp.Title = position.Title;
                                //find existing history record and close it
                                List<EmployeePositionHistory> histories = EmployeePositionHistory.GetList(workerComp.Co, workerComp.Id);
                                // Every history record still running past the new eligibility date
                                // is cut off. Example: eligibility day D; a record ending after D
                                // is ended on D-1, while a record already ending on or before D is
                                // left alone.
                                foreach(EmployeePositionHistory diffhistory in histories)
                                {
                                    if(diffhistory.EndDate.ToDate() > effectiveDate)
                                    {
                                        msg = string.Format("Ending position history record for former position {0} - {1}.", diffhistory.PositionCode, diffhistory.Title);
                                        Results.Add(new JobLoggerUtility(msg));
                                        //prorate all positions
                                        diffhistory.EndDate = effectiveDate.AddDays(-1).ToShortDateString();
                                        // Each trimmed record is saved on its own; the loop
                                        // continues regardless of the result.
                                        diffhistory.Save();
                                    }
                                }
                                msg = string.Format("Adding position history record.");
                                Results.Add(new JobLoggerUtility(msg));

                                // The new history row takes the employee's current values first
                                // and then the new position's values, so the position fields win.
                                EmployeePositionHistory history = EmployeePositionHistory.CreateEntity(true);
                                history.SetEmployeeCurrentValues(workerComp);
                                history.SetPositionValues(position, false);
                                // EffectiveDate records when the change was made (today), while
                                // StartDate is the computed eligibility date.
                                history.EffectiveDate = DateTime.Now.ToShortDateString();
                                history.StartDate = effectiveDate.ToShortDateString();
                                // A far-future end date marks the record as open-ended; it is what
                                // the trimming loop above finds on a later change.
                                history.EndDate = new DateTime(2100, 12, 31).ToShortDateString();
                                history.Guidfield = Guid.NewGuid().ToString();
                                history.Save();
                            }
                        
                            msg = string.Format("Eligibility Date: {0}.", effectiveDate.ToShortDateString());
                            Results.Add(new JobLoggerUtility(msg));
                            
                            // The log is built before the save but written only if the employee
                            // record saves.
                            EEmployeeEligibilityLog log = EEmployeeEligibilityLog.CreateEntity(true);
                            log.Co = workerComp.Co;
                            log.Id = workerComp.Id;
                            log.EligibilityGuid = entity.GuidField;
                            log.EligibilityType = entity.EligibilityType;
                            // Prior and new status are fixed strings; the code does not read the
                            // employee's earlier state.
                            log.PriorStatus = "Not Eligible";
                            log.ItemStatus = "Eligible";
                            log.EventDate = DateTime.Now.ToShortDateString();
                            log.EffectiveDate = effectiveDate.ToShortDateString();
                            log.ItemCode = entity.EligibilityType;
                            log.CalendarId = CalendarID;
                            log.Guidfield = Guid.NewGuid().ToString();
                            // An exception from either save is logged and the loop moves to the
                            // next employee.
                            try
                            {
                                // Saves the date or position change; the history rows above are
                                // already saved whether or not this succeeds.
                                if(workerComp.Save())
                                {
                                    log.Save();
                                }
                                else
                                {
                                    msg = string.Format("Failed to update {0} eligibility status.", workerComp.FirstName, workerComp.LastName);
                                    Results.Add(new JobLoggerUtility(msg,JobLoggerUtility.ProgressLogLevel.Warning));
                                    // Entity-level validation errors are copied into the log one
                                    // line each.
                                    foreach(var error in workerComp.Errors) 
                                    {
                                        Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Warning));
                                    }
                                }
                            }
                            catch(Exception ex)
                            {
                                // Covers exceptions from both the employee save and the log save.
                                msg = string.Format("Failed to Save Employee/Event Log for {0} {1}.", workerComp.FirstName, workerComp.LastName);
                                Results.Add(new JobLoggerUtility(msg, JobLoggerUtility.ProgressLogLevel.Error));
                                Results.Add(new JobLoggerUtility(ex.Message, JobLoggerUtility.ProgressLogLevel.Error));
                            
                            }
                        }
                    }

                    #endregion
                    break;
                }
                // Opens an accrual record for each related accrual code the employee does not yet
                // hold, seeded with the code's front-load amounts.
                case "ACCRUAL":
                {
                    
                    #region Update Accrual Status

                    // An empty or missing result makes no changes.
                    if(dt != null && dt.Rows.Count > 0)
                    {
                            // Frequencies are loaded once per rule and searched in memory for each
                            // accrual.
                            List<CFreq> freqs = CFreq.GetList(Co);

                        foreach(DataRow row in dt.Rows)
                        {                        
                            // One employee per row; the same row also carries a per-accrual flag
                            // column read below.
                            EInfo workerComp = EInfo.DataBind(row);
                            
                            
                            {
                                
                                // Each accrual linked to the rule is checked separately for this
                                // employee.
                                foreach(CAccr accrual in entity.RelatedAccruals) 
                                {
                                    var bcode = accrual.Bcode;
                                    // Column names cannot hold spaces, so they are replaced with
                                    // underscores. Example: code "A B" is read from column
                                    // HasAccrual_A_B.
                                    bcode = bcode.Replace(" ","_");
                                    
                                    // Indexing a column the query did not return throws, so the
                                    // query must produce one HasAccrual column per related
                                    // accrual.
                                    var hasAccrual = row["HasAccrual_{0}".Frmt(bcode)].ToString();
                                    
                                    // An empty value means the employee does not hold this accrual
                                    // yet; any non-empty value skips the code.
                                    if(string.IsNullOrEmpty(hasAccrual))
                                    {
                                        msg = string.Format("Employee {0} {1} is now Eligible for Accrual {2}.", workerComp.FirstName,  workerComp.LastName, accrual.Bcode);
                                        Results.Add(new JobLoggerUtility(msg));

                                        // Based on the calendar check date, not EffectiveDate.
                                        DateTime effectiveDate = entity.GetEligibilityDate(Calendar.CheckDate.ToDate(), workerComp);

                                        CFreq shapingFreq = null;
                                        if(!string.IsNullOrEmpty(accrual.Frequency))
                                        {
                                            // Matched on Frequency with ==, so the comparison is
                                            // case-sensitive; a missing match leaves shapingFreq
                                            // null.
                                            shapingFreq = freqs.Where(f=>f.Frequency == accrual.Frequency).Take(1).SingleOrDefault();
                                        }
                                        // A new record by default; the HireDate option may swap in
                                        // an existing one.
                                        EAccr newEAccr = EAccr.CreateEntity(true);
                                        newEAccr.Precalc = Precalc;
                                        EEmployeeEligibilityLog log;
                                        // With the HireDate start option, an existing record for
                                        // this code as of the eligibility date is reused, keeping
                                        // its identity and start date.
                                        if(entity.StartDateOption.EqualsIgnoreCase("HireDate"))
                                        {
                                           List<EAccr> accruals = new List<EAccr>(); 
                                            accruals = EAccr.GetList(workerComp.Co, workerComp.Id,accrual.Bcode,effectiveDate, Precalc);
                                            if(accruals.Count > 0 )
                                            {
                                                // Takes the first record returned.
                                                newEAccr = accruals[0];
                                            }
                                        }
                                        // Keys and start date are set only on a new record; a
                                        // reused record keeps its own.
                                        if(newEAccr.IsNewEntity)
                                        {
                                            newEAccr.Co = workerComp.Co;
                                            newEAccr.Id = workerComp.Id;
                                            newEAccr.Bcode = accrual.Bcode;
                                            newEAccr.StartDate = effectiveDate.ToShortDateString();
                                        }
                                        // Both new and reused records are made open-ended again.
                                        newEAccr.EndDate = new DateTime(2100,12,31).ToShortDateString();
                                        newEAccr.SetImportantDates(workerComp, EffectiveDate, accrual,shapingFreq);
                                        // A probation setting or a non-zero probation day count
                                        // puts the front-load amounts into the probation buckets
                                        // with status "P"; ProcessAccrualProbation later picks up
                                        // records in "P". Otherwise the amounts go straight to
                                        // available with status "A".
                                        if(!string.IsNullOrEmpty(accrual.ProbationSetting) || accrual.ProbationDays.ToInt() != 0)
                                        {
                                            // These assignments replace any amounts already on a
                                            // reused record rather than adding to them.
                                            newEAccr.ProbationHours = accrual.FrontLoadHours;
                                            newEAccr.ProbationDollars = accrual.FrontLoadDollars;
                                            newEAccr.ItemStatus = "P";
                                        }
                                        else
                                        {
                                            newEAccr.AvailableHours = accrual.FrontLoadHours;
                                            newEAccr.AvailableDollars = accrual.FrontLoadDollars;
                                            newEAccr.ItemStatus = "A";
                                        }
                                        
                                        // Each accrual code gets its own log row, with ItemCode
                                        // set to the accrual code rather than the rule type.
                                        log = EEmployeeEligibilityLog.CreateEntity(true);
                                        log.Co = workerComp.Co;
                                        log.Id = workerComp.Id;
                                        log.EligibilityGuid = entity.GuidField;
                                        log.EligibilityType = entity.EligibilityType;
                                        log.PriorStatus = "Not Eligible";
                                        log.ItemStatus = "Eligible";
                                        log.EventDate = DateTime.Now.ToShortDateString();
                                        log.EffectiveDate = effectiveDate.ToShortDateString();
                                        log.ItemCode = accrual.Bcode;
                                        log.CalendarId = CalendarID;
                                        log.Guidfield = Guid.NewGuid().ToString();
                                        try
                                        {
                                            // The log is written only after the accrual saves.
                                            if(newEAccr.Save())
                                            {
                                                if(Precalc)
                                                {
                                                    // In precalc the accrual is saved but no log is
                                                    // written; continue moves on to the next accrual
                                                    // code.
                                                    continue;
                                                }
                                                log.Save(); 
                                            }
                                            else
                                            {
                                                // Save validation errors are logged at error level,
                                                // one line each.
                                                msg = string.Format("Failed to add New Accrual for {0} {1} - {2}.", workerComp.FirstName, workerComp.LastName, accrual.Bcode);
                                                Results.Add(new JobLoggerUtility(msg, JobLoggerUtility.ProgressLogLevel.Error));
                                                foreach(var error in newEAccr.Errors) 
                                                {
                                                    Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Error));
                                                }
                                            }
                                        }
                                        catch(Exception ex)
                                        {
                                            // An exception is logged and the loop continues with
                                            // the next accrual.
                                            msg = string.Format("Failed to Save New Accrual/Event Log for {0} {1} - {2}.", workerComp.FirstName, workerComp.LastName, accrual.Bcode);
                                            Results.Add(new JobLoggerUtility(msg, JobLoggerUtility.ProgressLogLevel.Error));
                                            Results.Add(new JobLoggerUtility(ex.Message, JobLoggerUtility.ProgressLogLevel.Error));
                              
                                        }
                                        
                                    }
                                }
                            }
                            
                        }

                    }
                    
                    #endregion
                    break;
                }
                // Offers each package linked to the rule to every qualifying employee and records
                // package detail rows for the items the package contains.
                case "BENEFITS": {
                    
                    #region Update Benefits Status

                    // An empty or missing result makes no changes.
                    if(dt != null && dt.Rows.Count > 0)
                    {
                            // Plans, deductions and earnings are loaded once per rule; they are
                            // used only to fill each detail's ItemSubCode.
                            List<CFreq> freqs = CFreq.GetList(Co);
                            
                            List<CInsPlan> insplans = CInsPlan.GetInsurancePlans(Co, EffectiveDate.ToShortDateString());
                            List<CDed>   arlist = CDed.GetList(Co, "");
                            List<CEarn>   earnings = CEarn.GetList(Co);

                        foreach(DataRow row in dt.Rows)
                        {                        
                            EInfo workerComp = EInfo.DataBind(row);
                            // The employee's insurances, deductions and fringes as of
                            // EffectiveDate; they decide whether a detail is already in force.
                            List<EIns> AccountInsurances = EIns.GetInsurances(workerComp.Co, workerComp.Id, EffectiveDate);
                            List<EDed> AccountDeductions = EDed.GetDeductions(workerComp.Co, workerComp.Id, EffectiveDate);
                            List<EFringe> AccountFringes = EFringe.GetFringes(workerComp.Co, workerComp.Id, EffectiveDate);
                            
                            // Each package is handled on its own; a package-level problem only
                            // writes a log line.
                            foreach(CBenefitPackage package in entity.RelatedBenefitPackages) 
                            {
                                
                                
                                var ispackageActive = true;
                                // A package that ends before EffectiveDate can no longer be newly
                                // offered; existing offers are still rechecked.
                                if(package.EndDate.ToDate() < EffectiveDate)
                                {
                                    ispackageActive = false;
                                }
                               
                                var bcode = package.PackageName;
                                bcode = bcode.Replace(" ","_");
                                // The row value is replaced below by whether a stored package
                                // status exists, so that lookup decides.
                                var offered = row["HasBenefitPackage_{0}".Frmt(bcode)].ToString();
                                
                                // The rule's eligibility date is clamped into the package window.
                                DateTime effectiveDate = entity.GetEligibilityDate(EffectiveDate, workerComp);
                                
                                // Example: eligibility on day 5 for a package starting on day 10
                                // moves the date to day 10.
                                if(effectiveDate < package.StartDate.ToDate())
                                {
                                    effectiveDate = package.StartDate.ToDate();
                                }
                                // A date after the package end is also moved to the package start,
                                // not to the package end.
                                if(effectiveDate > package.EndDate.ToDate())
                                {
                                    effectiveDate = package.StartDate.ToDate();
                                }
                                
                                EBenefitPackageStatus packageStatus = null;
                                // All of the employee's package statuses are reloaded for each
                                // package.
                                List<EBenefitPackageStatus> packagesSResults = EBenefitPackageStatus.GetAllBenefitPackageStatuses(workerComp.Co, workerComp.Id);
                                // Picks the status with the latest end date for this package name.
                                packageStatus = packagesSResults.Where(i=>i.BenefitPackage == package.PackageName).OrderByDescending(p=>p.EndDate.ToDate()).Take(1).SingleOrDefault();
                                // offered becomes empty when no status exists and "True"
                                // otherwise.
                                if(packageStatus == null)
                                {
                                    offered = "";
                                }
                                else
                                {
                                    offered = "True";
                                }
                                // Not yet offered and already expired: only a message is written,
                                // with no status and no log.
                                if(string.IsNullOrEmpty(offered) && !ispackageActive)
                                {
                                    msg = string.Format("Unable to add Benefit Package to {0} {1} - Check Date is Beyond Plan End Date.", workerComp.FirstName, workerComp.LastName, package.PackageName);
                                    Results.Add(new JobLoggerUtility(msg));
                                }
                                else
                                {

                                    // The message tells a new offer apart from a recheck of an
                                    // existing one.
                                    if(string.IsNullOrEmpty(offered))
                                    {
                                        msg = string.Format("Employee {0} {1} is now Eligible for Benefit Package {2}.", workerComp.FirstName, workerComp.LastName, package.PackageName);
                                        Results.Add(new JobLoggerUtility(msg));
                                    }
                                    else
                                    {
                                        msg = string.Format("Employee {0} {1} has already been offered Benefit Package {2}. Checking package details.", workerComp.FirstName, workerComp.LastName, package.PackageName);
                                        Results.Add(new JobLoggerUtility(msg));
                                    }
                                    // A new status entity is created only when none was found.
                                    if(packageStatus == null)
                                    {
                                        packageStatus = EBenefitPackageStatus.CreateEntity(true);
                                    }
                                    // Fields are filled only on a new status. An existing status
                                    // keeps its dates and PackageGuid, which the detail rows link
                                    // to.
                                    if(!packageStatus.IsExistingEntity)
                                    {
                                        packageStatus.BenefitPackage = package.PackageName;
                                        packageStatus.StartDate = effectiveDate.ToShortDateString();
                                        packageStatus.EndDate = package.EndDate.ToShortDateString();
                                        packageStatus.DateOffered = DateTime.Now.ToShortDateString();
                                        packageStatus.PackageGuid = Guid.NewGuid().ToString();
                                        packageStatus.Co = workerComp.Co;
                                        packageStatus.Id = workerComp.Id;
                                    }
                                    // An existing status goes straight to the detail check. A new
                                    // one proceeds only if its save succeeds.
                                    if(packageStatus.IsExistingEntity || (packageStatus.IsNewEntity && packageStatus.Save()))
                                    {
                                        
                                        // A status still reported as new gets an empty detail
                                        // list, so every package detail is treated as missing.
                                        if(packageStatus.IsNewEntity)
                                        {
                                            packageStatus.Details = new List<EBenefitPackageStatusDetail>();
                                        }
                                        // Detail rows are added for package items the employee
                                        // lacks; existing rows are left unchanged.
                                        foreach(CBenefitPackageDetail detail in package.Details) {
                                            
                                            // A detail already exists when both ItemDet and
                                            // ItemCode match.
                                            EBenefitPackageStatusDetail newDetail = packageStatus.Details.Where(d=>d.ItemDet == detail.ItemDet && d.ItemCode == detail.ItemCode).Take(1).SingleOrDefault();
                                                
                                            if(newDetail == null)
                                            {                        

                                                // A detail that requires 401k eligibility is skipped
                                                // while the employee has no 401k date or the date
                                                // falls after EffectiveDate; the same test follows
                                                // for health insurance. A skipped detail is retried
                                                // on a later run because no row is stored.
                                                if(detail.Require401kEligibility.ToBool() && (string.IsNullOrEmpty(workerComp.Ee401kEligibleDate) || workerComp.Ee401kEligibleDate.ToDate() > EffectiveDate))
                                                {
                                                    msg = string.Format("Detail {0} requires 401k Eligibility, employee not yet eligible based on Effective Date.", detail.ItemCode);
                                                    Results.Add(new JobLoggerUtility(msg));
                                                }  
                                                else if(detail.RequireHealthInsuranceEligibility.ToBool() && (string.IsNullOrEmpty(workerComp.HealthInsuranceEligibleDate) || workerComp.HealthInsuranceEligibleDate.ToDate() > EffectiveDate))
                                                {
                                                    msg = string.Format("Detail {0} requires Health Insurance Eligibility, employee not yet eligible based on Effective Date.", detail.ItemCode);
                                                    Results.Add(new JobLoggerUtility(msg));
                                                }  
                                                else 
                                                {
                                                    // CurrentStatus starts at "-1" and is set to "1"
                                                    // below when the employee already holds a matching
                                                    // item covering the eligibility date.
                                                    newDetail = EBenefitPackageStatusDetail.CreateEntity(true);
                                                    newDetail.Co = packageStatus.Co;
                                                    newDetail.Id = packageStatus.Id;
                                                    newDetail.ItemDet = detail.ItemDet;
                                                    newDetail.ItemCode = detail.ItemCode;
                                                    newDetail.CurrentStatus = "-1";
                                                    newDetail.EventType = "Eligibility";
                                                    newDetail.PackageGuid = packageStatus.PackageGuid;
                                                    newDetail.Guidfield = Guid.NewGuid().ToString();
                                                    // ItemDet "I", "D" and "E" choose the insurance,
                                                    // deduction or fringe lookup. Any other value stores
                                                    // the row with no ItemSubCode.
                                                    if(detail.ItemDet == "I")
                                                    {
                                                        // The item must be active on the eligibility date,
                                                        // with both bounds inclusive.
                                                        EIns eIns = AccountInsurances.Where(i=>i.Icode == detail.ItemCode 
                                                        && i.StartDate.ToShortDate() <= effectiveDate 
                                                        && i.EndDate.ToShortDate() >= effectiveDate).Take(1).SingleOrDefault();
                                                        if(eIns != null)
                                                        {
                                                            newDetail.CurrentStatus = "1";
                                                            newDetail.StatusDate = eIns.StartDate;
                                                        }
                                                        // The sub-code comes from the plan's InsType,
                                                        // falling back to the fixed text when there is no
                                                        // plan or the type is empty.
                                                        CInsPlan insPlan = insplans.Where(i=>i.Icode == detail.ItemCode).Take(1).SingleOrDefault();
                                                        if(insPlan != null)
                                                        {
                                                            newDetail.ItemSubCode = insPlan.InsType;
                                                        }
                                                        if(string.IsNullOrEmpty(newDetail.ItemSubCode))
                                                        {
                                                            newDetail.ItemSubCode = "Insurance";
                                                        }
                                                    }
                                                    else if (detail.ItemDet == "D")
                                                    {
                                                        
                                                        // The same in-force test, against the employee's
                                                        // deductions.
                                                        EDed eDed = AccountDeductions.Where(i=>i.Dcode == detail.ItemCode 
                                                        && i.StartDate.ToShortDate() <= effectiveDate 
                                                        && i.EndDate.ToShortDate() >= effectiveDate).Take(1).SingleOrDefault();
                                                        if(eDed != null)
                                                        {
                                                            newDetail.CurrentStatus = "1";
                                                            newDetail.StatusDate = eDed.StartDate;
                                                        }
                                                        // The deduction type becomes the sub-code, with the
                                                        // fixed fallback text.
                                                        CDed arDed = arlist.Where(d=>d.Dcode == detail.ItemCode).Take(1).SingleOrDefault();
                                                        if(arDed != null) //benefit plan has been found
                                                        {
                                                            newDetail.ItemSubCode = arDed.DedType;
                                                        }
                                                        if(string.IsNullOrEmpty(newDetail.ItemSubCode))
                                                        {
                                                            newDetail.ItemSubCode = "Deduction";
                                                        }
                                                    }
                                                    else if (detail.ItemDet == "E")
                                                    {
                                                        // The same in-force test, against the employee's
                                                        // fringes.
                                                        EFringe eFringe = AccountFringes.Where(i=>i.Ecode == detail.ItemCode 
                                                        && i.StartDate.ToShortDate() <= effectiveDate 
                                                        && i.EndDate.ToShortDate() >= effectiveDate).Take(1).SingleOrDefault();
                                                        if(eFringe != null)
                                                        {
                                                            newDetail.CurrentStatus = "1";
                                                            newDetail.StatusDate =  eFringe.StartDate;
                                                        }
                                                        // Matched on newDetail.ItemCode, which was copied
                                                        // from detail.ItemCode above.
                                                        CEarn earn = earnings.Where(e=>e.Ecode == newDetail.ItemCode).Take(1).SingleOrDefault();
                                                        if(earn != null)
                                                        {
                                                            newDetail.ItemSubCode = earn.EarnType;
                                                        }
                                                        if(string.IsNullOrEmpty(newDetail.ItemSubCode))
                                                        {
                                                            newDetail.ItemSubCode = "Earning";
                                                        }
                                                    }
                                                    // The save result is not checked; a failed detail
                                                    // simply is not there on the next run, so it is
                                                    // added again.
                                                    newDetail.Save();
                                                }
                                            }
                                            
                                        }
                                    }
                                    {
                                        
                                        // This block runs for every package that reaches the else
                                        // branch, whether new or rechecked and whether or not the
                                        // status saved, so a recheck also writes a Not Eligible to
                                        // Eligible log.
                                        EEmployeeEligibilityLog log = EEmployeeEligibilityLog.CreateEntity(true);
                                        log.Co = workerComp.Co;
                                        log.Id = workerComp.Id;
                                        log.EligibilityGuid = entity.GuidField;
                                        log.EligibilityType = entity.EligibilityType;
                                        log.PriorStatus = "Not Eligible";
                                        log.ItemStatus = "Eligible";
                                        log.EventDate = DateTime.Now.ToShortDateString();
                                        log.EffectiveDate = effectiveDate.ToShortDateString();
                                        log.ItemCode = package.PackageName;
                                        log.CalendarId = CalendarID;
                                        log.Guidfield = Guid.NewGuid().ToString();
                                        // Both a false save and an exception log the entity errors
                                        // and continue with the next package.
                                        try
                                        {
                                            if(!log.Save())
                                            {
                                                msg = string.Format("Failed to Save New Event Log for {0} {1} - {2}.", workerComp.FirstName, workerComp.LastName, package.PackageName);
                                                Results.Add(new JobLoggerUtility(msg, JobLoggerUtility.ProgressLogLevel.Error));
                                                foreach(var error in log.Errors) 
                                                {
                                                    Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Error));
                                                }
                                            }
                                        }
                                        catch(Exception ex)
                                        {
                                            // The entity errors are copied here as well, in case
                                            // the save collected them before throwing.
                                            msg = string.Format("Failed to Save New Event Log for {0} {1} - {2}.", workerComp.FirstName, workerComp.LastName, package.PackageName);
                                            Results.Add(new JobLoggerUtility(msg, JobLoggerUtility.ProgressLogLevel.Error));
                                            Results.Add(new JobLoggerUtility(ex.Message, JobLoggerUtility.ProgressLogLevel.Error));
                                            foreach(var error in log.Errors) 
                                            {
                                                Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Error));
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    
                    #endregion
                    break;
                }

            }

            // Reached by every type, including ones that made no changes.
            msg = "Completed Processing Eligibility: "+ entity.Name ;
                    Results.Add(new JobLoggerUtility(msg));

            // success is still its initial value here.
            msg = "ProcessEligibility.Success = "+success+".";
                    Results.Add(new JobLoggerUtility(msg));

            // Process discards this value.
            return success;
        }

        /// <summary>
        /// Moves accrual records in status "P" whose employees are ready to come off probation. A
        /// fully blocked calendar stops it; a partial BlockAccruals does not. Records become "A" at
        /// once for annual, semiannual or quarterly frequencies when the history write succeeds,
        /// and otherwise "R".
        /// </summary>
        public void ProcessAccrualProbation()
        {
            
            // Only the full block is tested here, unlike Process and ProcessAccrualInEligibility,
            // which also stop on BlockAccruals.
            if(Calendar.FullyBlockAccruals.ToBool()) 
            {
                Results.Add(new JobLoggerUtility("Accruals blocked: Probation will not be evaluated",JobLoggerUtility.ProgressLogLevel.Information));
                return;
            }

            // Walks every accrual code of Co, narrowed by the item filter.
            string msg = string.Format("Evaluating Accrual Probation Rules");
            Results.Add(new JobLoggerUtility(msg));
            // Valid settings are the enum's member names. Contains on the array compares exactly,
            // so a setting whose case differs is skipped.
            string[] settings = System.Enum.GetNames(typeof(CAccr.ProbationSettings));
            // Loaded under the instance's Co, which ProcessEligibility may have switched to the
            // last rule's Co.
            List<CAccr> accruals = CAccr.GetList(Co);
            foreach(CAccr accrual in accruals) 
            {
                // The item filter is applied to Bcode, ignoring case.
                if(string.IsNullOrEmpty(_itemCode) || accrual.Bcode.EqualsIgnoreCase(_itemCode))
                {
                    // An empty setting also passes, but the check below then skips the probation
                    // query, so such codes do no work.
                    if(settings.Contains(accrual.ProbationSetting) || string.IsNullOrEmpty(accrual.ProbationSetting) )
                    {
                        CFreq freq = null;
                        // The frequency decides below whether probation ends immediately or waits;
                        // with no Frequency, freq stays null and records stay at "R".
                        if(!string.IsNullOrEmpty(accrual.Frequency))
                        {
                            if(accrual.Frequency.EqualsIgnoreCase("EEAnn")) //we need this for the snapshot event
                            {
                                freq = new CFreq();
                                freq.BaseFrequency = "A"; //smallest known frequency
                                freq.CurrentEntityState = EntityBaseClass.EntityState.LocalForNotLoading; //needs this or throws exception because it is not an existing entity
                            }
                            else 
                            {
                                // A normal frequency is loaded by key under the accrual's Co; a
                                // null result also leaves records at "R".
                                freq = CFreq.GetByPrimaryKey(accrual.Co,accrual.Frequency);
                            }
                        }
                        // Only accruals with a probation setting are queried.
                        if(!string.IsNullOrEmpty(accrual.ProbationSetting))
                        {
                            msg = string.Format("Processing Probation for {0} using {1} settings", accrual.Bcode, accrual.ProbationSetting);
                            Results.Add(new JobLoggerUtility(msg));
                            // Records due to come off probation as of the check date, with Precalc
                            // passed through.
                            DataTable dt = CAccr.GetEmployeeAccrualsReadyToComeOffProbation(accrual, Calendar.CheckDate.ToDate(), Precalc); //each run of a calc this will result in different dates and counts of employee so no need to maintain subsets
                            if(dt != null && dt.Rows.Count > 0)
                            {
                                // Each row is one employee accrual record joined with name fields.
                                foreach(DataRow row in dt.Rows)
                                //iterate through the employees
                                {
                                    // Names are read only for log messages.
                                    string lastName = row[EInfo.DBFieldName.LNAME.ToString()].ToString();
                                    string firstName = row[EInfo.DBFieldName.FNAME.ToString()].ToString();
                                    
                                    // The accrual record is bound from the same row.
                                    EAccr eaccrItem = EAccr.DataBind(row); //get the record for the employee
                                    eaccrItem.Precalc = Precalc;
                                    string priorStatus;
                                    // The employee filter is applied here, after the query, so the
                                    // query returns rows for every employee.
                                    if(string.IsNullOrEmpty(_employeeId) || eaccrItem.Id.EqualsIgnoreCase(_employeeId))
                                    {
                                        // Kept so the log can show the transition from the prior
                                        // status.
                                        priorStatus = eaccrItem.ItemStatus;
                                        // Only records still in "P" change; rows in any other
                                        // status are left untouched.
                                        if(eaccrItem.ItemStatus == "P")
                                        {
                                                msg = string.Format("Employee {0} - {1}, {2} is coming off of probation.", eaccrItem.Id, lastName, firstName);
                                        Results.Add(new JobLoggerUtility(msg));
                                            // "R" is the default outcome unless the frequency test
                                            // and the history write below both succeed.
                                            eaccrItem.ItemStatus = "R";
                                            if(freq != null)
                                            {
                                                // Only base frequencies starting with A, SA or Q
                                                // release at once; any other frequency leaves the
                                                // record at "R".
                                                if(freq.BaseFrequency.StartsWith("A") || freq.BaseFrequency.StartsWith("SA") || freq.BaseFrequency.StartsWith("Q")) //if frequency is anything greater than periodic release from being on probation
                                                {
                                                    // The release is recorded as history with the
                                                    // probation amounts. The status moves only if that
                                                    // write returns true; otherwise the record stays "R"
                                                    // and is still saved.
                                                    if(EAccrHist.AddAccrualHistory(eaccrItem, "7A", Calendar.CheckDate.ToDate(), Calendar.Process, eaccrItem.ProbationHours.ToDouble(),eaccrItem.ProbationDollars.ToDouble(),0))
                                                    {
                                                        // Available amounts are replaced by, not added to,
                                                        // the probation amounts. Example: available 5 hours
                                                        // and probation 40 hours leave 40 hours available
                                                        // and 0 in probation.
                                                        eaccrItem.ItemStatus = "A";
                                                        eaccrItem.AvailableDollars = eaccrItem.ProbationDollars;
                                                        eaccrItem.AvailableHours = eaccrItem.ProbationHours;
                                                        eaccrItem.ProbationHours = "0";
                                                        eaccrItem.ProbationDollars = "0";

                                                    }
                                                }
                                            }
                                            // An "R" record keeps its probation balances for now.
                                            if(eaccrItem.ItemStatus == "R")
                                            {
                                                msg = string.Format("Probation hours will be moved to available during the next accrual period.");
                                                Results.Add(new JobLoggerUtility(msg));
                                            }
                                            // In precalc the record is saved but no log is
                                            // written.
                                            if(eaccrItem.Save())
                                            {
                                                // continue moves to the next employee row.
                                                if(Precalc)
                                                {
                                                    continue;
                                                }
                                                // This log has no EligibilityGuid because it is
                                                // driven by the accrual code, not by a rule.
                                                EEmployeeEligibilityLog log = EEmployeeEligibilityLog.CreateEntity(true);
                                                log.Co = eaccrItem.Co;
                                                log.Id = eaccrItem.Id;
                                                log.EligibilityType = "Accrual Probation";
                                                // Records the transition, for example P to A or P to
                                                // R.
                                                log.PriorStatus = priorStatus;
                                                log.ItemStatus = eaccrItem.ItemStatus;
                                                log.EventDate = DateTime.Now.ToShortDateString();
                                                log.EffectiveDate = Calendar.CheckDate.ToShortDateString();
                                                log.ItemCode = eaccrItem.Bcode;
                                                log.CalendarId = CalendarID;
                                                log.Guidfield = Guid.NewGuid().ToString();
                                                log.Save();
                                            }
                                            else
                                            {
                                                // Save failures are logged as warnings together with
                                                // the entity errors.
                                                msg = string.Format("Failed to update {0} accrual item status for  {1}, {2} is coming off of probation.",eaccrItem.Bcode, lastName, firstName);
                                                Results.Add(new JobLoggerUtility(msg,JobLoggerUtility.ProgressLogLevel.Warning));
                                                foreach(var error in eaccrItem.Errors) 
                                                {
                                                    Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Warning));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ends accruals for employees whose rule no longer selects them. For each Accrual rule
        /// that passes the phase test and may remove status, every existing record of the rule's
        /// accrual codes whose employee is missing from the rule's current result is ended, and its
        /// balance may be moved. A query exception returns false and leaves the remaining rules
        /// unprocessed; blocked accruals return true at once.
        /// </summary>
        public bool ProcessAccrualInEligibility()
        {
                // Either block flag stops the whole step.
                if(Calendar.BlockAccruals.ToBool() || Calendar.FullyBlockAccruals.ToBool()) 
                {
                    Results.Add(new JobLoggerUtility("Accruals blocked: Ineligibility will not be evaluated",JobLoggerUtility.ProgressLogLevel.Information));
                    return true;
                }
                string msg = "";
                msg = "Checking for In Eligibile Accrual Records";
                    Results.Add(new JobLoggerUtility(msg));
                
                // Accrual rules are loaded again here, independently of the rule loop in Process.
                List<CEmployeeEligibility> accrualEligibilityList = CEmployeeEligibility.GetList(Co, "Accrual");
                // Frequency throttling is not applied here, only the phase test.
                foreach(CEmployeeEligibility entity in accrualEligibilityList) {
                // The same phase test as in Process: a plain save evaluates every rule, and a
                // payroll phase evaluates only rules flagged for it.
                if(!IsAfterPayrollCalc && !IsBeforePayrollCalc || (IsBeforePayrollCalc && entity.EvaluateBeforeCheckCalc.ToBool() ||  IsAfterPayrollCalc && entity.EvaluateAfterCheckCalc.ToBool()))     
                {
                    // Removal must be enabled on the rule itself.
                    if(entity.EligibilityType.EqualsIgnoreCase("Accrual") && entity.CanRemoveEligibilityStatus.ToBool()) 
                    {
                            msg = "Checking for Employees no longer eligible base on {0} rules.".Frmt(entity.Name);
                            Results.Add(new JobLoggerUtility(msg));
                        // Collects the employees who still qualify; anyone not in this list is
                        // treated as no longer eligible.
                        List<EInfo> eInfos = new List<EInfo>();
                        DataTable dt = null;
                        try
                        {
                            // The same query used to grant eligibility, so the two steps use the
                            // same selection.
                            dt = entity.GetDataTable(Company, EffectiveDate.ToShortDateString(), _employeeId, Precalc);
                            
                        }
                        catch(Exception ex)
                        {
                            Results.Add(new JobLoggerUtility("Failed to GetDataTable", JobLoggerUtility.ProgressLogLevel.Error)); 
                            Results.Add(new JobLoggerUtility(ex.Message, JobLoggerUtility.ProgressLogLevel.Error)); 
                            Results.Add(new JobLoggerUtility(ex.StackTrace, JobLoggerUtility.ProgressLogLevel.Error)); 
                            // Unlike ProcessEligibility, a failure here stops every later rule as
                            // well.
                            return false;
                        }
                        
                        // An empty result leaves the list empty, so every matching accrual record
                        // below is ended.
                        if(dt != null && dt.Rows.Count > 0)
                        {
                            foreach(DataRow row in dt.Rows)
                            {
                                EInfo workerComp = EInfo.DataBind(row);

                                eInfos.Add(workerComp);
                            
                            }
                        }

                        string declinationOption = entity.EndDateOption;
                        if(string.IsNullOrEmpty(declinationOption))
                        {
                            declinationOption = "CheckDate-1";
                        }
                        declinationOption = declinationOption.ToUpper();
                        // Each accrual code linked to the rule is checked.
                        foreach(CAccr accrual in entity.RelatedAccruals) 
                        {
                            // The item filter is applied to Bcode, ignoring case.
                            if(string.IsNullOrEmpty(_itemCode) || accrual.Bcode.EqualsIgnoreCase(_itemCode))
                            {
                                // Service-based charts for this code, used only when the record
                                // has no carryover maximum.
                                List<CAccrChart> charts = CAccrChart.GetList(accrual.Co, accrual.Bcode);
                                
                                // Only the job's employee (every employee when none is given), as
                                // the eligibility result was narrowed to.
                                List<EAccr> EAccrs = EAccr.GetList(accrual.Co, _employeeId, accrual.Bcode, EffectiveDate, Precalc);
                                // Each record is matched to the qualifying list by Id, compared
                                // exactly.
                                foreach(EAccr eaccrItem in EAccrs) 
                                {
                                    eaccrItem.Precalc = Precalc;
                                    EInfo employee = eInfos.Where(e=>e.Id == eaccrItem.Id).Take(1).SingleOrDefault();
                                    // No match means the employee no longer qualifies; the
                                    // employee is loaded by key for names and service date.
                                    if(employee == null)
                                    {
                                        employee = EInfo.GetByPrimaryKey(eaccrItem.Co, eaccrItem.Id);
                                        msg = string.Format("Employee {0} {1} ({2}) is no longer eligible for {3} - Accrual will be ended.", employee.FirstName, employee.LastName, employee.Id, eaccrItem.Bcode);
                                        Results.Add(new JobLoggerUtility(msg));
                                        // Kept so the log can show what the end date was before.
                                        string priorEndDate = eaccrItem.EndDate;
                                        // The rule computes the end date from the check date and
                                        // the employee.
                                        DateTime declination = entity.GetEligibilityEndDate(Calendar.CheckDate.ToDate(), employee);
                                        eaccrItem.EndDate = declination.ToShortDateString();
                                         // A balance is handled only when the code defines
                                         // EndingBalanceBehavior and the record holds a non-zero
                                         // hours or dollars balance.
                                         if(!string.IsNullOrEmpty(accrual.EndingBalanceBehavior)) 
                                         {
                                             if(eaccrItem.AvailableHours.ToDouble() != 0 || eaccrItem.AvailableDollars.ToDouble() !=0)
                                             {
                                                 // "Lv Balance", or naming the accrual's own code,
                                                 // keeps the balance on the ended record and only
                                                 // reports it. Any other value is taken as the code
                                                 // of the accrual that receives the balance.
                                                 if(accrual.EndingBalanceBehavior.EqualsIgnoreCase("Lv Balance") || accrual.EndingBalanceBehavior.EqualsIgnoreCase(accrual.Bcode))
                                                 {

                                                    // Reports hours when they are non-zero, otherwise
                                                    // dollars.
                                                    msg = string.Format("Employee {0} {1} has an available balance of {2} {3}", employee.FirstName, employee.LastName, eaccrItem.AvailableHours.ToDouble() != 0 ? eaccrItem.AvailableHours.ToDoubleString() : eaccrItem.AvailableDollars.ToDoubleString(), eaccrItem.AvailableHours.ToDouble() != 0 ? "hours" : "dollars");
                                                    Results.Add(new JobLoggerUtility(msg));
                                                 }
                                                 else 
                                                 {
                                                    msg = string.Format("Accrual {0} has an available balance of {1} {2} which is supposed to transfer to {3}",accrual.Bcode, eaccrItem.AvailableHours.ToDouble() != 0 ? eaccrItem.AvailableHours.ToDoubleString() : eaccrItem.AvailableDollars.ToDoubleString(), eaccrItem.AvailableHours.ToDouble() != 0 ? "hours" : "dollars",accrual.EndingBalanceBehavior);
                                                    Results.Add(new JobLoggerUtility(msg));

                                                    // The receiving record must exist as of the day
                                                    // after the end date; if none exists, nothing is
                                                    // moved and the ended record keeps its balance.
                                                    List<EAccr> currentaccural = EAccr.GetList(eaccrItem.Co, eaccrItem.Id, accrual.EndingBalanceBehavior, declination.AddDays(1), Precalc);
                                                    
                                                    if(currentaccural.Count > 0)
                                                    {
                                                        // The record's own carryover maximum wins; zero
                                                        // sends the lookup to the service chart.
                                                        var carryoverMax = eaccrItem.CarryOverMaximum.ToDouble();
                                                        
                                                        if(carryoverMax == 0)
                                                        {
                                                            CAccrChart accrualChart = null;
                                                            DateTime shapeDate = DateTime.Now.Date;
                                                            // Service is measured from the employee's LOSDate
                                                            // unless the record carries its own LengthOfService
                                                            // date.
                                                            DateTime seniortyDate = employee.LOSDate;
                                                            if(eaccrItem.LengthOfService.ToDate() > DateTime.MinValue)
                                                            {
                                                                seniortyDate = eaccrItem.LengthOfService.ToDate();
                                                            }
                                                            // Service is measured up to today, not up to the
                                                            // check date.
                                                            TimeSpan difference =  shapeDate.Subtract(seniortyDate);
                                                            // Integer division by 30 days. Example: 400 days
                                                            // gives 13 months.
                                                            long months = difference.Days/30; //approximate month
                                                            // Charts are walked in list order. The last chart
                                                            // whose MinimumService is below the month count is
                                                            // kept, and the walk stops at the first chart above
                                                            // it. Example: minimums 0, 12 and 24 with 13 months
                                                            // pick 12. A chart exactly equal to the month count
                                                            // is neither chosen nor a stop.
                                                            foreach(var chart in charts) 
                                                            {
                                                                if(chart.MinimumService.ToInt() < months)
                                                                {
                                                                    accrualChart = chart; 
                                                                }
                                                                if(chart.MinimumService.ToInt() > months)
                                                                {
                                                                    break;
                                                                }
                                                            }
                                                            // With no matching chart the maximum stays 0.
                                                            carryoverMax = accrualChart != null ? accrualChart.CarryOverMaximum.ToDouble() : 0;
                                                        }
                                                        // Transfers go to the first receiving record
                                                        // returned.
                                                        EAccr accrualCarryOver =  currentaccural[0];
                                                        accrualCarryOver.Precalc = Precalc;
                                                        // The rate is dollars per hour of the ended balance
                                                        // and is used to scale dollars when hours are
                                                        // capped.
                                                        double availHoursAmt = eaccrItem.AvailableHours.ToDouble();
                                                        double availDollarsAmt = eaccrItem.AvailableDollars.ToDouble();
                                                        double computedRate = availDollarsAmt / availHoursAmt;

                                                        // compute the dollar amount in case it needs to be adjusted ...
                                                        if (availHoursAmt > carryoverMax)
                                                        {
                                                            // Example: 50 hours and 500 dollars with a cap of 40
                                                            // give a rate of 10, so 40 hours and 400 dollars
                                                            // move. A cap of 0 moves nothing.
                                                            availHoursAmt = carryoverMax;
                                                             availDollarsAmt = availHoursAmt * computedRate;
                                                        }

                                                                // The moved amounts are added to the receiving
                                                                // balances.
                                                                double newHoursBalance = accrualCarryOver.AvailableHours.ToDouble() + availHoursAmt;
                                                                double newDollarsBalance = accrualCarryOver.AvailableDollars.ToDouble() + availDollarsAmt;

                                                                accrualCarryOver.AvailableHours = newHoursBalance.ToString();
                                                                // The ended record is zeroed in full even when the
                                                                // cap moved less, so in the 50-hour example the
                                                                // remaining 10 hours go nowhere.
                                                                eaccrItem.AvailableHours = "0";
                                                                        
                                                        accrualCarryOver.AvailableDollars = newDollarsBalance.ToString();
                                                        eaccrItem.AvailableDollars = "0";
                                                        // Only the target accrual is saved here; the ended
                                                        // accrual, with its zeroed balance and new end date,
                                                        // is saved in the common path below, so a failure
                                                        // there can leave the two records out of step. When
                                                        // the target fails, the ended accrual is left as it
                                                        // was, balance and end date, and no history is written.
                                                        if(!accrualCarryOver.Save())
                                                        {
                                                            msg = string.Format("Failed to update {0} new balance.", accrualCarryOver.Bcode);
                                                            Results.Add(new JobLoggerUtility(msg,JobLoggerUtility.ProgressLogLevel.Warning));
                                                            foreach(var error in accrualCarryOver.Errors) 
                                                            {
                                                                Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Warning));
                                                            }
                                                            continue;
                                                        }
                                                        // History is written as a negative entry on the
                                                        // ended record and a positive entry on the receiving
                                                        // one, both dated EffectiveDate with the calendar's
                                                        // Process value. This happens after the receiving
                                                        // record saves and before the ended record does.
                                                        EAccrHist.AddAccrualHistory(eaccrItem, "0C", EffectiveDate, Calendar.Process, availHoursAmt * -1, availDollarsAmt * -1,0);
                                                        EAccrHist.AddAccrualHistory(accrualCarryOver, "0T", EffectiveDate, Calendar.Process, availHoursAmt, availDollarsAmt,0);
                                                    }
                                                 }
                                                
                                                
                                            }

                                        }
                                        // Reached for every ended accrual, whether or not a
                                        // balance was moved, unless the target of a transfer
                                        // failed to save.
                                        if(!eaccrItem.Save())
                                        {
                                            // A failed save of the ended record is logged as a
                                            // warning, and no eligibility log is written for it.
                                            msg = string.Format("Failed to end accrual {0} for {1} {2}:", eaccrItem.Bcode, employee.FirstName, employee.LastName);
                                            Results.Add(new JobLoggerUtility(msg,JobLoggerUtility.ProgressLogLevel.Warning));
                                            foreach(var error in eaccrItem.Errors) 
                                            {
                                                Results.Add(new JobLoggerUtility(error, JobLoggerUtility.ProgressLogLevel.Warning));
                                            }
                                            continue;
                                        }
                                        // Written only after the end date has been saved.
                                        msg = string.Format("Accrual {0} will be ended on {1}", accrual.Bcode, eaccrItem.EndDate.ToShortDateString());
                                        Results.Add(new JobLoggerUtility(msg));

                                        // Precalc runs save the record but write no log.
                                        if(!Precalc) 
                                        {

                                        
                                            // Logs the transition Eligible to Not Eligible,
                                            // effective on the new end date.
                                            EEmployeeEligibilityLog log = EEmployeeEligibilityLog.CreateEntity(true);
                                            log.Co = employee.Co;
                                            log.Id = employee.Id;
                                            log.EligibilityGuid = entity.GuidField;
                                            log.EligibilityType = entity.EligibilityType;
                                            log.PriorStatus = "Eligible";
                                            log.ItemStatus = "Not Eligible";
                                            log.EventDate = DateTime.Now.ToShortDateString();
                                            log.EffectiveDate = eaccrItem.EndDate.ToShortDateString();
                                            // PriorDate keeps the end date the record had before
                                            // this run.
                                            log.PriorDate = priorEndDate;
                                            log.ItemCode = eaccrItem.Bcode;
                                            log.CalendarId = CalendarID;
                                            log.Guidfield = Guid.NewGuid().ToString();
                                            log.Save();
                                        }
                                    }
                                }
                            }
                        }
                            

                    }
                    

                }
                
                }
        
                // Reached after every rule unless a query exception returned false earlier.
                msg = "Finished Checking for In Eligibile Accrual Records";
                Results.Add(new JobLoggerUtility(msg));

                // true means the step finished, not that every save succeeded.
                return true;
        }

        /// <summary>
        /// Writes the subject and message to Results at debug level between separator lines, then
        /// mails them when the job class names an ErrorUser. Results must already exist.
        /// </summary>
        public void ReportErrorMessage(string subject, string msg)
        {
            Results.Add(new JobLoggerUtility("########################################################################################",JobLoggerUtility.ProgressLogLevel.Debug)); 
            
            Results.Add(new JobLoggerUtility("Failure Message Details",JobLoggerUtility.ProgressLogLevel.Debug)); 
            
            Results.Add(new JobLoggerUtility(subject,JobLoggerUtility.ProgressLogLevel.Debug)); 
            Results.Add(new JobLoggerUtility(msg,JobLoggerUtility.ProgressLogLevel.Debug)); 
            Results.Add(new JobLoggerUtility("########################################################################################",JobLoggerUtility.ProgressLogLevel.Debug)); 
            // With no ErrorUser, the message goes only to the log.
            if(!string.IsNullOrEmpty(JobClass.ErrorUser)) 
            {
                try 
                {
                    // A parameterless SmtpClient takes its host and port from the application's
                    // mail configuration.
                    SmtpClient smtpClient = new SmtpClient();
                    // No From address is set, so the sender must also come from the configured
                    // mail settings.
                    MailMessage mailMessage = new MailMessage();
                    mailMessage.To.Add(JobClass.ErrorUser); 
                    mailMessage.Subject = subject;
                    mailMessage.Body = msg;
                    // A send failure is caught and logged, so it never reaches the caller.
                    smtpClient.Send(mailMessage);
                }
                catch(Exception ex)
                {
                    // Only the exception message is kept, not the stack trace.
                    Results.Add(new JobLoggerUtility("Error sending error message",JobLoggerUtility.ProgressLogLevel.Error)); 
                    Results.Add(new JobLoggerUtility(ex.Message,JobLoggerUtility.ProgressLogLevel.Error));
                }
            }
        }

    }
}
