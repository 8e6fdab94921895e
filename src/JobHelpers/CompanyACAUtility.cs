/*
 * Computes monthly ACA affordability rows for a company's W2 employees, then rolls them into
 * yearly coverage rows and a company form row. Process(year, month) combines check counts, YTD
 * hours and FITW wages, enrollments and plan rates into one EmployeeACAAffordability row per
 * employee. CalculateCoverage reads those saved rows back, so it reflects whatever Process last
 * stored. It writes per-month cost, offer and safe-harbor columns plus dependent flags, and with
 * month 12 it also fills the form. Lookups keyed by Co are cached in lazy properties, and each
 * calculation replaces Results with a new log list that it returns.
 */
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections.Generic;
using System.Linq;


namespace SelleNex.JobProcessors.JobHelpers
{
    /// <summary>
    /// Each instance serves one company. Set Co, and CheckDate for the timing properties, before
    /// use. The lazy properties fetch on first read and keep the cached object for the life of the
    /// instance, including any edits Process makes to cached list entries.
    /// </summary>
    public class CompanyACAUtility
    {
        /// <summary>
        /// Backing fields for the lazy properties. Null means not fetched yet, so a lookup that
        /// returns null is repeated on the next read.
        /// </summary>
        private CInfo _company;
        private SJobClass _jobClass;
        private List<SEmpType> _sEmpTypes;
        private List<CEmpType> _cEmpTypes;
        private List<CEmpStatus> _cEmpStatus;
        private CAffordableCareAct _acaEntity;
        private CAffordableCareActSetup _acaSetupEntity;

        /// <summary>
        /// Nothing is loaded here. Each loader runs on first property access and uses whatever Co
        /// holds at that moment. Once a property holds a value, a later change to Co does not
        /// refresh it.
        /// </summary>
        public CompanyACAUtility()
        {

        }

        /// <summary>
        /// Company key passed to the company-specific loaders and to the data queries in each
        /// calculation method.
        /// </summary>
        public string Co { get; set; }

        /// <summary>
        /// Log of the last run. Process, CalculateMiniCoverage and CalculateCoverage each assign a
        /// new list here at their start and return that same list.
        /// </summary>
        public List<JobLoggerUtility> Results { get; set; }

        /// <summary>
        /// Read only by IsTimeForAffordabilityCalc and IsTimeForCoverageCalc. Both compute their
        /// answer once, so this must be set before the first read of either.
        /// </summary>
        public DateTime CheckDate { get; set; }

        /// <summary>
        /// Fetched by Co on first read. The setter lets a caller supply the record and skip the
        /// fetch. Used for the calendar id in the timing checks and for the form's EIN, name and
        /// fallback address.
        /// </summary>
        public CInfo Company
        {
            get
            {
                if (_company == null)
                {
                    _company = CInfo.GetByPrimaryKey(this.Co);
                }
                return _company;
            }
            set
            {
                this._company = value;
            }
        }

        /// <summary>
        /// Fetched by a fixed key rather than by Co, so the same record serves any company.
        /// </summary>
        public SJobClass JobClass
        {
            get
            {
                if (_jobClass == null)
                {
                    _jobClass = SJobClass.GetByPrimaryKey("ACAAffordability.Net");
                }
                return _jobClass;
            }
        }

        /// <summary>
        /// System-wide employee types, not filtered by Co. Process maps a company type's
        /// BaseEmpType onto one of these to read IsFullTime and AcaType.
        /// </summary>
        public List<SEmpType> SEmpTypes
        {
            get
            {
                if (_sEmpTypes == null)
                {
                    _sEmpTypes = SEmpType.GetList();
                }
                return _sEmpTypes;
            }
        }
        /// <summary>
        /// Company employee types cached for the instance. Process fills a blank BaseEmpType on
        /// these cached entries, so the derived value stays in place for every later employee
        /// evaluated by the same instance.
        /// </summary>
        public List<CEmpType> CEmpTypes
        {
            get
            {
                if (_cEmpTypes == null)
                {
                    _cEmpTypes = CEmpType.GetList(this.Co);
                }
                return _cEmpTypes;
            }
        }
        /// <summary>
        /// Company status codes cached for the instance. As with CEmpTypes, Process writes a
        /// derived StatusType into the cached entries when it is blank.
        /// </summary>
        public List<CEmpStatus> CEmpStatuses
        {
            get
            {
                if (_cEmpStatus == null)
                {
                    _cEmpStatus = CEmpStatus.GetList(this.Co);
                }
                return _cEmpStatus;
            }
        }

        /// <summary>
        /// Company ACA settings. Process and CalculateCoverage assign a blank entity when the fetch
        /// gives null. After that, reads of its settings return the blank entity's values and the
        /// getter stops refetching.
        /// </summary>
        public CAffordableCareAct AcaEntity
        {
            get
            {
                if (_acaEntity == null)
                {
                    _acaEntity = CAffordableCareAct.GetByPrimaryKey(this.Co);
                }
                return _acaEntity;
            }
            set
            {
                _acaEntity = value;
            }
        }

        /// <summary>
        /// Setup record holding the initial measurement and administrative period lengths, in
        /// months, that CalculateCoverage reads. CalculateCoverage swaps in a blank entity when
        /// none exists.
        /// </summary>
        public CAffordableCareActSetup AcaSetupEntity
        {
            get
            {
                if (_acaSetupEntity == null)
                {
                    _acaSetupEntity = CAffordableCareActSetup.GetByCo(Co);
                }
                return _acaSetupEntity;
            }
            set
            {
                this._acaSetupEntity = value;
            }
        }

        /// <summary>
        /// Monthly hours at or above this count mark a month as full time, both in Process (from
        /// YTD hours) and in CalculateCoverage's hours-based type test. For example, 135 hours
        /// gives full time and 129.5 does not.
        /// </summary>
        public double _MonthlyHoursWorked = 130;
        /// <summary>
        /// Instance fields that Process overwrites in its per-year switch. They are never reset, so
        /// a year missing from that switch uses whatever an earlier call on the same instance left
        /// here. Only a first run falls back to these initial values.
        /// </summary>
        public double _DefaultRate = 9.66;
        public double _DefaultPovertyLine = 91.67;


        /// <summary>
        /// Evaluates one calendar month for every W2 employee of Co and saves one affordability row
        /// for each. Shared data is loaded once up front. Each employee is then handled inside its
        /// own try block, so one failure is logged and the loop goes on. Rows whose AllowRecalc is
        /// false are left untouched, and employees flagged by the LOS and term-date checks lose any
        /// existing row for the month.
        /// </summary>
        public List<JobLoggerUtility> Process(int year, int month)
        {
            // For month 2, beginDate is the first of February. endDate is the first of March minus
            // one day, so it is the last day of February whether the year has 28 or 29 days.
            DateTime beginDate = new DateTime(year, month, 1);
            DateTime endDate = beginDate.AddMonths(1).AddDays(-1);

            Results = new List<JobLoggerUtility>();

            // The first two log entries are written before any data is loaded, so they appear even
            // when a loader throws.
            string actionMsg = String.Format("Process Called for {0} to {1} ", beginDate.ToShortDateString(), endDate.ToShortDateString());
            Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));
            actionMsg = "Loading data for processing";
            Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));

            // Pay-period counts and gross pay for the month. They are matched per employee later
            // by Id, year and month, and an empty EmployeeCheckCount stands in when no match
            // exists.
            var checkCounts = EPayHist.GetCheckCounts(this.Co, beginDate, endDate);
            // YTD rows for the whole year across employees. The blank second argument is passed as
            // the employee filter, and per-employee rows are picked out inside the loop.
            var ytds = EYtd.GetYTDs(this.Co, "", endDate.Year);
            var employees = EInfo.GetEmployees(this.Co);
            // Only employees whose TaxForm is exactly "W2" are evaluated. Anyone else gets no
            // affordability row from this method.
            employees = employees.Where(e => e.TaxForm == "W2").ToList();
            var earns = CEarn.GetList(this.Co);
            var healthPlansWithIncludedEarns = CInsPlan.GetInsurancePlans(this.Co, endDate.ToShortDateString());
            // Earning codes whose ExcludeACA flag is false. Only hours from these codes count
            // toward the employee's monthly hours.
            var includedEarns = earns.Where(e => e.ExcludeACA.ToBool() == false).ToList();
            // Union records, used to mark third-party insurance when an employee's union offers
            // health coverage.
            var unions = CUnions.GetUnions(this.Co);

            //copy code of healthPlans from calculate affordability
            var companyHealthPlanList = CInsPlan.GetInsurancePlans(this.Co, endDate.ToShortDateString());
            // Keeps Health and Medical plans sorted by StartDate, so the default pick below is the
            // earliest-starting plan that names a min-cost plan.
            companyHealthPlanList = companyHealthPlanList.Where(c => c.InsType == "Health" || c.InsType == "Medical")
                                              .OrderBy(c => c.StartDate)
                                              .ToList();
            // This default minimum-cost plan is the starting point for each employee. When an
            // employee's actual plan names a min-cost plan, that plan replaces it for that
            // employee only.
            var healthPlan = companyHealthPlanList.Where(i => i.MinCostPlan.Length > 0).FirstOrDefault();  //HealthPlanToUse
            // Kept apart so healthPlan can be put back to this value before each employee. Without
            // the reset, a min-cost plan found for one employee would carry over to the next.
            var defaultHealthPlan = healthPlan;

            // Enrollment rows as of beginDate for the whole company, then cut to those whose Icode
            // appears in the health plan list. Enrollments in other plan types therefore never
            // reach the per-employee logic.
            var empInsurances = EIns.GetInsurances(this.Co, "", beginDate);
            empInsurances = empInsurances.Where(x => companyHealthPlanList.Any(y => y.Icode == x.Icode)).ToList();
            //end-copy

            var affordability = EmployeeACAAffordability.GetCompanyListByMonthAndYear(this.Co, month, year);

            Results.Add(new JobLoggerUtility("Data finished loading. Processing employees...", JobLoggerUtility.ProgressLogLevel.Information));

            // With a blank entity in place, AffordabilityCalcMethod and FTECalcType can be read
            // inside the loop without a null check; their values then come from the blank entity.
            if (AcaEntity == null) { AcaEntity = new CAffordableCareAct(); }

            // Only its year is used, to compare against the LOS year in the term-date check.
            var yearStart = new DateTime(year, 1, 1);
            //loop based on employee  
            foreach (var employee in employees)
            {
                actionMsg = string.Format("Evaluating Employee {0} : {1},{2} ", employee.Id, employee.LastName, employee.FirstName);
                Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));

               
                // Everything from here to the save sits inside the try. An exception for one
                // employee skips that employee's save and lets the loop continue.
                try
                {                    

                    // offeredInsurance and declinedCoverage are set only when an enrollment covers
                    // the whole month. isCobra comes from the enrollment row that overlaps the
                    // month in the premium step.
                    bool offeredInsurance = false;
                    bool declinedCoverage = false;
                    bool isCobra = false;
                    // Employment-type history, read only when the FTE calculation type is EmpType.
                    var empTypeHistorys = EInfoEmpTypeHistory.GetList(employee.Co, employee.Id);

                    var employeePlans = empInsurances.Where(e => e.Id == employee.Id).ToList();
                    if (employeePlans == null) { employeePlans = new List<EIns>(); }  //cover 'null'
                    // When this ends up true, any existing affordability row for the month is
                    // deleted and the employee is skipped.
                    bool oEmployeeOwnerSponsoredPlans = false;
                    // Set only by the LOS pass just below and read only by the LOS skip that
                    // follows it.
                    bool oEmployeeWaivedPlans = false;

                    //need for emp Termed
                    DateTime compareDate = employee.LOSDate;
                    // First pass: the flag is set when LOSDate falls in a year after the processed
                    // one and a term date lies in the processed year. For a run over year Y, LOS
                    // in Y+1 and termination in Y sets it, and the next check then skips the
                    // employee.
                    if (compareDate.Year > endDate.Year)
                    {
                        if (string.IsNullOrEmpty(employee.TermDate)==false)
                        {
                            compareDate = employee.TermDate.ToDate();
                            if (compareDate.Year == endDate.Year)
                            {
                                oEmployeeWaivedPlans = true;
                            }
                        }
                    }

                    //based on LOS
                    compareDate = employee.LOSDate;
                    // Skips only when the future-year LOS and the flag from the pass above both
                    // hold. A future LOS with no term date in the processed year does not skip.
                    if (compareDate.Year > endDate.Year)
                    {
                        if (oEmployeeWaivedPlans)
                        {
                            oEmployeeOwnerSponsoredPlans = true;// skip LOS employee, they are waived
                            actionMsg = String.Format("Skipping employee, not yet active (based on LOS)");
                            Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));
                        }
                    }

                    //based on Term Date
                    if (string.IsNullOrEmpty(employee.TermDate) == false)
                    {
                        // Term-date pass. Its result can override the LOS skip above.
                        compareDate = employee.TermDate.ToDate();
                        // Applies when termination was in an earlier year and the employee has no
                        // enrollment rows in the health plans at all.
                        if (compareDate.Year < endDate.Year && employeePlans.Count == 0)// NOT new emp
                        {
                            compareDate = employee.LOSDate;
                            // An LOS in or after the processed year puts the employee back in and
                            // clears a skip set by the LOS pass. For example, term in Y-1 with LOS
                            // in Y keeps the employee for a run over Y.
                            if (compareDate.Year >= yearStart.Year)
                            {                                
                                 oEmployeeOwnerSponsoredPlans = false;
                            }
                            else {
                                // With an older LOS, a term date on or after LOS skips the
                                // employee, so term in Y-1 with LOS in Y-3 is skipped. A term date
                                // before LOS leaves the flag as it was.
                                if (employee.TermDate.ToDate() >= employee.LOSDate)
                                {
                                        oEmployeeOwnerSponsoredPlans = true;
                                    actionMsg = String.Format("Skipping employee, terminated.");
                                    Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));
                                }
                            }
                        }
                    }

                    // Keeps only enrollments whose Icode matches a plan row and orders them by
                    // OvDepPlan text. An enrollment whose Icode matches two plan rows comes out
                    // twice, which places it in the multiple-record branch below.
                    employeePlans = employeePlans
                        .Join(companyHealthPlanList, einsList => einsList.Icode, cinsList => cinsList.Icode, (einsList, cinsList) => new { einsList, cinsList })
                        .OrderBy(a => a.einsList.OvDepPlan)
                        .Select(a => a.einsList).ToList();

                    // Start from the company default. The branches below replace it with the
                    // enrolled plan's named min-cost plan when that plan exists in the list.
                    healthPlan = defaultHealthPlan;
                    // Stays null unless an enrollment is accepted as in range for the month.
                    CInsPlan actualHealthPlan = null;
                    // Branches on how many enrollments remain. None leaves both flags false, one
                    // is tested against the month, and several are scanned for the first that
                    // covers the month.
                    if (employeePlans.Count == 0)
                    {

                        actionMsg = String.Format("No EIns Record.");
                        Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Debug));
                    }
                    else if (employeePlans.Count == 1)
                    {
                        var employeePlan = employeePlans.First();
                        // Full-month coverage starts on or before the first and ends on or after
                        // the last day. A plan running from the 1st of month 1 to the 30th of
                        // month 6 fully covers month 4, which runs from the 1st to the 30th.
                        if (employeePlan.StartDate.ToDate() <= beginDate && beginDate < employeePlan.EndDate.ToDate() && endDate <= employeePlan.EndDate.ToDate())
                        {
                            actualHealthPlan = companyHealthPlanList.Where(m => m.Icode == employeePlan.Icode).FirstOrDefault();
                            // The join above guarantees a plan row with this Icode, so
                            // actualHealthPlan is set here. Its MinCostPlan names another plan
                            // whose cost becomes this employee's minimum.
                            var minCostPlan = companyHealthPlanList.Where(p => p.Icode == actualHealthPlan.MinCostPlan).FirstOrDefault();
                            if (minCostPlan != null) { healthPlan = minCostPlan; }
                            offeredInsurance = true;
                            // Upper-cases the level before comparing, so "waived" in any case
                            // marks the month as declined.
                            declinedCoverage = employeePlan.OvDepPlan.ToUpper() == "WAIVED";

                            actionMsg = String.Format("One EIns Record - Within Range.   OfferedInsurance: {0}; DeclinedCoverage: {1}", offeredInsurance.ToString(), declinedCoverage.ToString());
                            Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Debug));
                        }
                        else if (employeePlan.StartDate.ToDate() <= beginDate && beginDate < employeePlan.EndDate.ToDate() && DoesDateFallBetween(employeePlan.EndDate.ToDate(), beginDate, endDate))
                        {
                            // Coverage that started by the first but ends inside the month, on or
                            // after the first and before the last day. The plan is still used for
                            // costs, but offeredInsurance and declinedCoverage stay false.
                            actualHealthPlan = companyHealthPlanList.Where(m => m.Icode == employeePlan.Icode).FirstOrDefault();
                            var minCostPlan = companyHealthPlanList.Where(p => p.Icode == actualHealthPlan.MinCostPlan).FirstOrDefault();
                            if (minCostPlan != null) { healthPlan = minCostPlan; }

                            actionMsg = String.Format("One EIns Record - Ends Before EOM.   OfferedInsurance:  {0}; DeclinedCoverage: {1}", offeredInsurance.ToString(), declinedCoverage.ToString());
                            Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Debug));
                        }
                        else
                        {
                            // Any other single enrollment, such as one starting after the first of
                            // the month, leaves actualHealthPlan null and the default min-cost
                            // plan in place.
                            actionMsg = String.Format("One EIns Record - Outside of Range.   OfferedInsurance: {0}; DeclinedCoverage: {1}", offeredInsurance.ToString(), declinedCoverage.ToString());
                            Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Debug));
                        }
                    }
                    else  //employeePlans.Count > 1)
                    {

                        // Scans in OvDepPlan order and stops at the first enrollment that covers
                        // the whole month. Unlike the single-record branch, an enrollment that
                        // ends inside the month is not used.
                        foreach (var eInsPlanForDate in employeePlans)
                        {
                            if (eInsPlanForDate.StartDate.ToDate() <= beginDate && beginDate < eInsPlanForDate.EndDate.ToDate() && endDate <= eInsPlanForDate.EndDate.ToDate())
                            {
                                actualHealthPlan = companyHealthPlanList.Where(m => m.Icode == eInsPlanForDate.Icode).FirstOrDefault();
                                var minCostPlan = companyHealthPlanList.Where(p => p.Icode == actualHealthPlan.MinCostPlan).FirstOrDefault();
                                if (minCostPlan != null) { healthPlan = minCostPlan; }

                                offeredInsurance = true;
                                declinedCoverage = eInsPlanForDate.OvDepPlan.ToUpper() == "WAIVED";

                                actionMsg = String.Format("Multiple EIns Records - Selected One Within Range.   OfferedInsurance: {0}; DeclinedCoverage: {1}", offeredInsurance.ToString(), declinedCoverage.ToString());
                                Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Debug));
                                break;
                            }
                        }
                        // No full-month enrollment was found. Costs fall back to the default
                        // min-cost plan and the actual coverage code stays empty.
                        if (actualHealthPlan == null)
                        {

                            actionMsg = String.Format("Multiple EIns Records - None Within Range.   OfferedInsurance: {0}; DeclinedCoverage: {1}", offeredInsurance.ToString(), declinedCoverage.ToString());
                            Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Debug));
                        }
                    }


                    // Company-level method. The enrolled plan's own AffordabilityCalcMethod
                    // replaces it further down when that field is not blank.
                    string affordabilityCalcMethod = AcaEntity.AffordabilityCalcMethod;
                    // Stays "None" unless an enrollment for the actual plan overlaps the month.
                    string coverageLevel = "None";
                    // Existing row for this employee, month and year. Month and Year are stored as
                    // strings, so the ints are converted for the match.
                    var newAffordability = affordability.Where(a => a.Id == employee.Id && a.Month == month.ToString() && a.Year == year.ToString()).FirstOrDefault();
                    // A missing row, or one still marked new, is replaced with a fresh entity that
                    // gets all its key and value fields filled below.
                    if (newAffordability == null || newAffordability.IsNewEntity)
                    {
                        newAffordability = EmployeeACAAffordability.CreateEntity(true);
                    }

                    // A row with AllowRecalc false keeps its stored values, and nothing further
                    // happens for this employee in this run.
                    if (newAffordability.AllowRecalc.ToBool() == false)
                    {
                        continue; //--skip current employee
                    }
                    //--if only Owner Sponsored plans existed
                    if (oEmployeeOwnerSponsoredPlans)
                    {
                        // Removes a previously saved row so a skipped employee has no
                        // affordability record for the month. A new entity is simply not saved.
                        if (newAffordability.IsExistingEntity)
                        {
                            newAffordability.Delete();
                        }
                        continue; //--skip current employee
                    }


                    // At most one match is taken. When there is none, the default
                    // EmployeeCheckCount supplies PayPeriods and Gross.
                    var checkCount = checkCounts.Where(c => c.Id == employee.Id && c.Year == year && c.Month == month).Take(1).SingleOrDefault();
                    if (checkCount == null) { checkCount = new EmployeeCheckCount(); }

                    // Key fields are written on every run, which also fills them on a freshly
                    // created entity.
                    newAffordability.Co = employee.Co;
                    newAffordability.Id = employee.Id;
                    newAffordability.Year = year.ToString();
                    newAffordability.Month = month.ToString();
                    newAffordability.PayPeriods = checkCount.PayPeriods.ToString();
                    newAffordability.GrossPay = checkCount.Gross.ToString();

                    newAffordability.OfferedInsurance = offeredInsurance.ToString();
                    newAffordability.DeclinedCoverage = declinedCoverage.ToString();
                    // The union fields are only ever set, never cleared. An existing row keeps
                    // earlier third-party values when the union no longer offers insurance or the
                    // employee has no union.
                    if (!string.IsNullOrEmpty(employee.UnionCode))
                    {
                        var unionReference = unions.Where(u => u.UnionCode == employee.UnionCode).Take(1).SingleOrDefault();
                        if (unionReference != null)
                        {
                            if (unionReference.HealthInsuranceOffered.ToBool())
                            {
                                newAffordability.ThirdPartyInsuranceOffered = true.ToString();
                                newAffordability.ThirdPartyInsuranceSource = "Union";
                            }
                        }
                    }


                    // This employee's YTD rows whose Year converts to the processed year.
                    var employeeYTDs = ytds.Where(y => y.Id == employee.Id && y.Year.ToInt() == year).ToList();
                    if (employeeYTDs == null) { employeeYTDs = new List<EYtd>(); }

                    // Hours and wages are reset so an existing row never keeps values from an
                    // earlier run. They are rewritten with the sums further down.
                    newAffordability.HoursWorked = "0";
                    newAffordability.FITW_Wages = "0";
                    double totalWages = 0.0;
                    double monthlyHours = 0.0;
                    double employeePremium = 0.0;
                    double minMonthlyCost = 0.0;

                    // Sums two month columns across the YTD rows. Earnings rows (Det "E") with an
                    // included earning code add hours, and tax rows (Det "T") whose code starts
                    // with FITW add taxable wages. Rows of any other Det add nothing.
                    foreach (EYtd ytd in employeeYTDs)
                    {
                        if (ytd.Det == "E")
                        {
                            var earn = includedEarns.Where(w => w.Ecode == ytd.DetCode).Take(1).SingleOrDefault();
                            if (earn != null)
                            {
                                // The column is chosen by name from the month, so month 3 reads
                                // "mhours3" and the FITW branch below reads "mtaxable3".
                                var monthlyHour = ytd.GetProperty($"mhours{month}");
                                monthlyHours += monthlyHour.ToDouble();
                            }
                        }

                        if (ytd.Det == "T" && ytd.DetCode.StartsWith("FITW"))
                        {
                            var taxableAmount = ytd.GetProperty($"mtaxable{month}");
                            totalWages += taxableAmount.ToDouble();
                        }

                    }

                    // When neither the company default nor the enrolled plan names a min-cost
                    // plan, the enrolled plan itself is used as the minimum.
                    if (healthPlan == null && actualHealthPlan != null)
                    {
                        healthPlan = actualHealthPlan;
                    }

                    if (healthPlan != null)
                    {
                        // With no plan at all, minMonthlyCost stays 0, which later skips every
                        // affordability test.
                        minMonthlyCost = healthPlan.CalculateMonthlyEmployeeLevelCost(employee, endDate);
                    }

                    // Works out the employee's actual premium from the enrolled plan's rate and
                    // contribution tables.
                    if (actualHealthPlan != null)
                    {
                        // All enrollment rows for the actual plan, oldest first, so the first
                        // overlap found below is the earliest.
                        var actualInsurancePlan = employeePlans.Where(e => e.Icode == actualHealthPlan.Icode)
                                                               .OrderBy(i => i.StartDate.ToDate()).ToList();
                        if (actualInsurancePlan != null)
                        {
                            foreach (var einsPlan in actualInsurancePlan)
                            {
                                // Overlap test: starts on or before the last day and ends on or
                                // after the first day. The first overlapping row sets the coverage
                                // level, the COBRA flag and the premium, and the loop then stops.
                                if (einsPlan.StartDate.ToDate() <= endDate && einsPlan.EndDate.ToDate() >= beginDate)
                                {
                                    coverageLevel = einsPlan.OvDepPlan;
                                    if (string.IsNullOrEmpty(coverageLevel))
                                        coverageLevel = "Unknown";

                                    isCobra = einsPlan.IsCobra.ToBool();

                                    if (employeePremium != 0)
                                    {
                                        break;
                                    }

                                    // Age at the end of the month selects the rate and
                                    // contribution bands.
                                    var age = employee.GetAge(endDate);
                                    double employeeRate = 0;
                                    var employeeRates = CInsPlanRate.GetList(actualHealthPlan.Co, actualHealthPlan.InsPlanID);
                                    // Picks the band with the highest MinAge not above the age.
                                    // With bands at 0, 30 and 50, an employee aged 42 gets the 30
                                    // band. With no band at or below the age, the rate stays 0.
                                    var employeeRateSource = employeeRates.Where(c => c.MinAge.ToInt() <= age).OrderByDescending(c => c.MinAge.ToInt()).FirstOrDefault();
                                    if (employeeRateSource != null)
                                    {
                                        employeeRate = employeeRateSource.Employee.ToDouble();
                                    }

                                    //Get employee contribution
                                    double employeeContribution = 0;
                                    // Contribution bands are chosen the same way as the rate
                                    // bands.
                                    var employeeContributions = CInsPlanContribution.GetList(actualHealthPlan.Co, actualHealthPlan.InsPlanID);
                                    var employeeContributionSource = employeeContributions.Where(c => c.MinAge.ToInt() <= age).OrderByDescending(c => c.MinAge.ToInt()).FirstOrDefault();
                                    if (employeeContributionSource != null)
                                    {
                                        employeeContribution = employeeContributionSource.Employee.ToDouble();
                                    }

                                    // An enrollment premium override replaces the table rate, but
                                    // the contribution can still be subtracted from it below.
                                    if (einsPlan.OvPremium.ToBool())
                                    {
                                        employeeRate = einsPlan.OvPremiumAmount.ToDouble();
                                    }

                                    // When the plan says contributions reduce the premium, the
                                    // employee pays rate minus contribution, so 500 minus 350
                                    // gives 150. A result below zero is stored as 0 further down.
                                    employeePremium = actualHealthPlan.ContributionReducesPremium.ToBool() ? employeeRate - employeeContribution : employeeRate;

                                    break;
                                }

                            }
                        }

                        // A plan-level method wins over the company method when set.
                        if (!string.IsNullOrWhiteSpace(actualHealthPlan.AffordabilityCalcMethod))
                        {
                            affordabilityCalcMethod = actualHealthPlan.AffordabilityCalcMethod;
                        }
                    }

                    // A declined month with no computed premium is costed at the minimum plan's
                    // monthly cost.
                    if (declinedCoverage && employeePremium == 0)
                    {
                        employeePremium = minMonthlyCost;
                    }

                    newAffordability.HoursWorked = monthlyHours.ToString();
                    newAffordability.FITW_Wages = totalWages.ToString();
                    newAffordability.PayPeriods = checkCount.PayPeriods.ToString();
                    // Negative premiums, for example when a contribution exceeds the rate, are
                    // stored as 0.
                    newAffordability.ActCoverageCost = Math.Max(employeePremium, 0).ToString();
                    // Empty codes mark that no actual or no minimum plan was found.
                    newAffordability.ActCoverageCode = (actualHealthPlan != null ? actualHealthPlan.Icode : "");
                    newAffordability.MinCoverageCost = minMonthlyCost.ToString();
                    newAffordability.MinCoverageCode = (healthPlan != null ? healthPlan.Icode : "");
                    newAffordability.ActCoverageLevel = coverageLevel;

                    // CalcMethod is written only when both a method and an actual coverage code
                    // exist; otherwise the row keeps its stored value.
                    if (!string.IsNullOrEmpty(affordabilityCalcMethod) && !string.IsNullOrEmpty(newAffordability.ActCoverageCode))
                    {
                        newAffordability.CalcMethod = affordabilityCalcMethod;
                    }

                    // Starts true when the month shows any hours or pay periods, and is false
                    // without a minimum coverage code. The tests below can only turn it to false.
                    bool isAffordable = monthlyHours > 0 || checkCount.PayPeriods > 0;
                    if (string.IsNullOrEmpty(newAffordability.MinCoverageCode))
                        isAffordable = false;

                    // Per-year values written into the instance fields. A year not listed keeps
                    // the current field values.
                    switch (year)
                    {
                        case 2024:
                            _DefaultPovertyLine = 105.30;
                            _DefaultRate = 8.39;
                            break;
                        case 2023:
                            _DefaultPovertyLine = 110.81;
                            _DefaultRate = 9.12;
                            break;
                        case 2022:
                            _DefaultPovertyLine = 108.83;
                            _DefaultRate = 9.61;
                            break;
                        case 2021:
                            _DefaultPovertyLine = 105.51;
                            _DefaultRate = 9.83;
                            break;
                        case 2020:
                            _DefaultPovertyLine = 103.99;
                            _DefaultRate = 9.78;
                            break;
                        case 2019:
                            _DefaultPovertyLine = 102.63;
                            _DefaultRate = 9.86;
                            break;
                        case 2018:
                            _DefaultPovertyLine = 96.72;
                            _DefaultRate = 9.56;
                            break;
                        case 2015:
                            _DefaultPovertyLine = 92.97;
                            _DefaultRate = 9.56;
                            break;
                        case 2017:
                            _DefaultPovertyLine = 97.38;
                            _DefaultRate = 9.69;
                            break;
                        case 2016:
                            _DefaultPovertyLine = 95.63;
                            _DefaultRate = 9.66;
                            break;
                    }


                    // Values above 1 are treated as percentages and divided by 100, so 8.39
                    // becomes 0.0839. A value at or below 1 is used as a fraction already.
                    double rateUsed = (_DefaultRate > 1 ? _DefaultRate / 100 : _DefaultRate);
                    double povertyLineToUse = _DefaultPovertyLine;

                    // All tests need a positive minimum cost. A cost above the poverty figure
                    // forces the method to "fpl", and that test then marks the month unaffordable.
                    // The W2 and pay-rate tests therefore only run when the cost is at or below
                    // that figure.
                    if (minMonthlyCost > 0)
                    {
                        //For Poverty Line Check
                        if (minMonthlyCost > povertyLineToUse)
                            newAffordability.CalcMethod = "fpl";

                        // CalcMethod can still be null on a new record when no actual coverage
                        // code was set above; it is then treated as empty and no case applies.
                        switch ((newAffordability.CalcMethod ?? string.Empty).ToLower())
                        {
                            // Compares the minimum cost with the month's FITW taxable wages. 100
                            // over 2000 gives 0.05, which is under 0.0839, so the month stays
                            // affordable. With zero wages the double division yields positive
                            // infinity, which exceeds the rate and marks the month unaffordable.
                            case "w2":
                                {
                                    var percentageOfPremToWage = minMonthlyCost / totalWages;
                                    if (percentageOfPremToWage > rateUsed)
                                    {
                                        newAffordability.AffordabilityNote = string.Format("Min Cost Plan Exceeds {0}% of W-2 Wages ({1}).",
                                                                Math.Round(rateUsed * 100, 2).ToString(), Math.Round(percentageOfPremToWage * 100, 2).ToString() );
                                        isAffordable = false;
                                    }

                                    break;
                                }
                            case "fpl":
                                {
                                    // With a poverty figure of 105.30, a cost of 120 exceeds it.
                                    // The month becomes unaffordable with a note naming both
                                    // figures.
                                    if (minMonthlyCost > povertyLineToUse)
                                    {
                                        newAffordability.AffordabilityNote = string.Format("Min Cost Plan Exceeds {0} Poverty Level ({1}).", minMonthlyCost.ToString() , povertyLineToUse.ToString() );
                                        isAffordable = false;
                                    }
                                    break;
                                }
                            case "payrate":
                                {
                                    // Uses a twelfth of the annual ACA salary as of the month end.
                                    // 36000 a year gives 3000 a month, and a cost of 150 is then 5
                                    // percent. A salary of 0 makes the ratio infinite, which marks
                                    // the month unaffordable.
                                    double annualSalary = employee.GetACAAnnualSalary(endDate);
                                    var monthlySalary = annualSalary / 12;
                                    var percentage = minMonthlyCost / monthlySalary;
                                    if (percentage > rateUsed)
                                    {
                                        isAffordable = false;
                                        newAffordability.AffordabilityNote = string.Format("Min Cost Plan Exceeds {0}% of Monthly Salary ({1}).", 
                                            Math.Round(rateUsed * 100, 2).ToString(), Math.Round(percentage * 100, 2).ToString() );
                                    }
                                    break;
                                }

                        }
                    }

                    // Stored as "True" or "False". An affordable month clears any note left from
                    // earlier runs.
                    newAffordability.IsAffordable = isAffordable.ToString();
                    if (isAffordable)
                    {
                        newAffordability.AffordabilityNote = "";
                    }

                    // EXCLUDES
                    var excludeForAcaReporting = false;
                    // Codes and reasons are added in pairs, in the order Cobra, Retired, Seasonal,
                    // Owner, owner-related and contractor, and are joined with commas below.
                    var listOfExcludeReasons = new List<string>();
                    var listOfExcludeCodes = new List<string>();


                    // Both start empty, so the checks below first copy in the employee's own type
                    // and status.
                    string empStatusCode = "";
                    string empTypeCode = "";
                    string fteResult = "";
                    bool isSeasonal = employee.Seasonal.ToBool();
                    bool isRetired = false;
                    bool isOwner = employee.Owner.ToBool();
                    bool isOwnerRelated = employee.OwnerRelated.ToBool();
                    // Ownership above 2 percent counts as owner: 2.5 qualifies and exactly 2 does
                    // not.
                    bool isInvestor = employee.OwnerPercent.ToDouble() > 2.0;    // S-Corp: owner > 2% included
                    // Tax forms starting with "1099" count as independent contractors.
                    bool isSoleProp = employee.TaxForm.StartsWith("1099");

                    if (string.IsNullOrEmpty(empTypeCode))
                    {
                        empTypeCode = employee.EmpType;
                    }
                    if (string.IsNullOrEmpty(empStatusCode))
                    {
                        empStatusCode = employee.EmpStatus;
                    }

                    // Hours-based default. The EmpType mode below can replace it.
                    var isFT = monthlyHours >= _MonthlyHoursWorked;
                    // The employee's own calculation type wins, then the company's, and a blank
                    // result becomes "Hours".
                    string aCAFteCalcType = string.IsNullOrWhiteSpace(employee.ACAFTECalcType) ? AcaEntity.FTECalcType : employee.ACAFTECalcType;
                    if (string.IsNullOrWhiteSpace(aCAFteCalcType))
                    {
                        aCAFteCalcType = "Hours";
                    }

                    if (aCAFteCalcType.EqualsIgnoreCase("EmpType"))
                    {
                        // History row in effect on the first of the month, meaning its start is on
                        // or before that day and its end is after it. When one exists, its type
                        // replaces the employee's current type.
                        var empTypeHistoryRecords = empTypeHistorys.Where(e => e.StartDate.ToDate() <= beginDate && e.EndDate.ToDate() > beginDate).ToList();
                        if (empTypeHistoryRecords.Count > 0)
                        {
                            empTypeCode = empTypeHistoryRecords.Select(e => e.EmpType).FirstOrDefault();
                        }     

                        if (!string.IsNullOrEmpty(empTypeCode))
                        {
                            // Company type with that code. The full-time answer comes from the
                            // system type that its BaseEmpType points at.
                            var empType = CEmpTypes.Where(c => c.EmpType == empTypeCode).Take(1).SingleOrDefault();
                            if (empType != null)
                            {
                                // A blank BaseEmpType is derived from the code text. FT is checked
                                // after PT, so a code containing both becomes FT. The write lands
                                // on the cached CEmpTypes entry.
                                if (string.IsNullOrEmpty(empType.BaseEmpType))
                                {
                                    if (empType.EmpType.ContainsIgnoreCase("PT"))
                                        empType.BaseEmpType = "PT";
                                    if (empType.EmpType.ContainsIgnoreCase("FT"))
                                        empType.BaseEmpType = "FT";
                                }

                                // The matched system type sets full time and replaces empTypeCode
                                // with its AcaType. When the company type or the system type is
                                // missing, the hours-based result stands.
                                var sEmpType = SEmpTypes.Where(s => s.EmpTypeCode == empType.BaseEmpType).Take(1).SingleOrDefault();
                                if (sEmpType != null)
                                {
                                    isFT = sEmpType.IsFullTime.ToBool();
                                    empTypeCode = sEmpType.AcaType;

                                    // A term date before the month start overrides the type and
                                    // marks the month part time.
                                    if (!string.IsNullOrWhiteSpace(employee.TermDate) && employee.TermDate.ToDate() < beginDate)
                                    {
                                        isFT = false;
                                        fteResult = "Based on EmpType but employee is terminated";
                                    }
                                    else
                                    {
                                        // In the hire month, fewer hours than the threshold make
                                        // the month part time even for a full-time type.
                                        if (employee.HireDate.ToDate().Year == year)
                                        {
                                            if (employee.HireDate.ToDate().Month == month)
                                            {
                                                if (monthlyHours < _MonthlyHoursWorked)
                                                {
                                                    isFT = false;
                                                    fteResult = "Based on EmpType but not full time hours";
                                                }
                                            }
                                        }
                                    }

                                    // The note reads "Based on EmpType" only when full time
                                    // survived both checks.
                                    if (isFT)
                                    {
                                        fteResult = "Based on EmpType";
                                    }
                                }
                            }
                        }
                        else
                        {
                            //no employment type available, count as full time.
                            isFT = true;
                        }
                    }

                    if (!string.IsNullOrEmpty(empStatusCode))
                    {
                        // A blank StatusType on the cached status is filled from the code when
                        // that code is A, T or R. Retirement is then read from either the type or
                        // the code itself.
                        var empStatus = CEmpStatuses.Where(c => c.Status == empStatusCode).Take(1).SingleOrDefault();
                        if (empStatus != null)
                        {
                            empStatusCode = empStatus.Status;
                            if (string.IsNullOrEmpty(empStatus.StatusType))
                            {
                                if (string.Equals(empStatus.Status, "A", StringComparison.CurrentCultureIgnoreCase))
                                    empStatus.StatusType = "A";
                                if (string.Equals(empStatus.Status, "T", StringComparison.CurrentCultureIgnoreCase))
                                    empStatus.StatusType = "T";
                                if (string.Equals(empStatus.Status, "R", StringComparison.CurrentCultureIgnoreCase))
                                    empStatus.StatusType = "R";
                            }
                            isRetired = string.Equals(empStatus.StatusType, "R", StringComparison.CurrentCultureIgnoreCase) || empStatus.Status == "R";

                        }
                    }

                    // isCobra reflects the enrollment row that overlapped the month in the premium
                    // step, and stays false if none did.
                    if (isCobra)
                    {
                        listOfExcludeReasons.Add("Cobra");
                        listOfExcludeCodes.Add("C");
                    }
                    if (isRetired)
                    {
                        listOfExcludeReasons.Add("Retired");
                        listOfExcludeCodes.Add("R");
                    }
                    if (isSeasonal)
                    {
                        listOfExcludeCodes.Add("S");
                        listOfExcludeReasons.Add("Seasonal");
                    }

                    if (isOwner || isInvestor)
                    {
                        listOfExcludeCodes.Add("O");
                        listOfExcludeReasons.Add("Owner");
                    }
                    if (isOwnerRelated)
                    {
                        listOfExcludeCodes.Add("ODep");
                        listOfExcludeReasons.Add("Owner");
                    }
                    if (isSoleProp)
                    {
                        listOfExcludeReasons.Add("Independent Contractor");
                        listOfExcludeCodes.Add("IC");
                    }

                    // Any single reason excludes the employee from reporting for the month.
                    excludeForAcaReporting = listOfExcludeReasons.Count > 0;

                    // When the term date is after LOS, this works out the coverage end. A plan
                    // with CoverageEndCode EndOfMonth moves it to the last day of the term month,
                    // so a term on the 10th gives that month's last day.
                    if (employee.TermDate.ToDate() > employee.LOSDate)
                    {
                        DateTime termDate = employee.TermDate.ToDate();
                        if (actualHealthPlan != null && string.IsNullOrEmpty(actualHealthPlan.CoverageEndCode) == false
                                        && actualHealthPlan.CoverageEndCode.EqualsIgnoreCase("EndOfMonth"))
                        {
                            var monthStart = new DateTime(termDate.Year, termDate.Month, 1);
                            DateTime monthEnd = monthStart.AddMonths(1);
                            monthEnd = monthEnd.AddDays(-1);
                            termDate = monthEnd;
                        }

                        // A month that starts on or after the coverage end, or ends after it, gets
                        // a termination note. isFT itself is not changed here.
                        if (beginDate >= termDate || endDate > termDate)
                        {
                            fteResult = $"Coverage Terminated : {termDate.ToShortDateString()}";
                        }
                    }

                   
                    // A hire date after the month end overrides any full-time result.
                    if (isFT && employee.HireDate.ToDate() > endDate)
                    {
                        isFT = false;
                        fteResult = "Not yet hired";
                    }

                    if (string.IsNullOrEmpty(employee.TermDate) == false)
                    {
                        // Needs a hire date and a term date both before the month start and an LOS
                        // after the month end. All three together turn a full-time month to part
                        // time.
                        if (isFT && beginDate > employee.HireDate.ToDate() && beginDate > employee.TermDate.ToDate() && endDate < employee.LOSDate)
                        {
                            isFT = false;
                            fteResult = "LOS Date is after EndDate";
                        }
                    }

                // Only the Exclude flag is always rewritten. When there are no reasons,
                // ExcludeNote and ExcludeCode keep whatever the row already held.
                newAffordability.Exclude = excludeForAcaReporting.ToString();
                    if (listOfExcludeReasons.Count > 0)
                    {
                        newAffordability.ExcludeNote = "";
                        newAffordability.ExcludeCode = "";
                        // Codes and notes are rebuilt from empty. Cobra plus Seasonal gives code
                        // "C,S" and note "Cobra,Seasonal", and owner plus owner-related gives the
                        // note "Owner,Owner".
                        foreach (var reasonCode in listOfExcludeCodes)
                        {
                            if (!string.IsNullOrEmpty(newAffordability.ExcludeCode))
                            {
                                newAffordability.ExcludeCode += ",";
                            }
                            newAffordability.ExcludeCode += reasonCode;
                        }
                        foreach (var reason in listOfExcludeReasons)
                        {
                            if (!string.IsNullOrEmpty(newAffordability.ExcludeNote))
                            {
                                newAffordability.ExcludeNote += ",";
                            }
                            newAffordability.ExcludeNote += reason;
                        }
                    }

                    newAffordability.IsFTE = isFT.ToString();
                    newAffordability.FTENote = fteResult;

                    // A failed save logs the entity's errors as warnings. A successful one logs
                    // the affordable, FTE and excluded results with their notes.
                    if (!newAffordability.Save())
                    {
                        actionMsg = string.Format("Failed to Save Affordability Record for Employee {0} : {1},{2} ", employee.Id, employee.LastName, employee.FirstName);
                        Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Warning));
                        foreach (var err in newAffordability.Errors)
                        {
                            Results.Add(new JobLoggerUtility(err, JobLoggerUtility.ProgressLogLevel.Warning));
                        }
                    }
                    else
                    {
                        Results.Add(new JobLoggerUtility(string.Format("  Affordable: {0}", newAffordability.IsAffordable.ToBool() ? "Yes" : newAffordability.AffordabilityNote), JobLoggerUtility.ProgressLogLevel.Information));
                        Results.Add(new JobLoggerUtility(string.Format("  IsFTE: {0}", newAffordability.IsFTE.ToBool() ? "Yes" : newAffordability.FTENote), JobLoggerUtility.ProgressLogLevel.Information));
                        Results.Add(new JobLoggerUtility(string.Format("  Excluded: {0}", !newAffordability.Exclude.ToBool() ? "No" : newAffordability.ExcludeNote), JobLoggerUtility.ProgressLogLevel.Information));
                    }

                }
                catch (Exception ex)
                {
                    // The exception message and stack trace are logged. The employee's row is not
                    // saved when the failure came before the save.
                    actionMsg = string.Format("Caught an Exception while calculating Affordability Record for Employee {0} : {1},{2} ", employee.Id, employee.LastName, employee.FirstName);
                    Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Error));
                    Results.Add(new JobLoggerUtility(ex.Message, JobLoggerUtility.ProgressLogLevel.Error));
                    Results.Add(new JobLoggerUtility(ex.StackTrace, JobLoggerUtility.ProgressLogLevel.Error));
                }


            }// end loop

            return Results;
        }

        /// <summary>
        /// Half-open range: Compare counts when it is on or after StartDate and strictly before
        /// EndDate. Callers pass the month's last day as EndDate, so in a month ending on the 31st,
        /// a date on the 31st does not count.
        /// </summary>
        public bool DoesDateFallBetween(DateTime Compare, DateTime StartDate, DateTime EndDate)
        {
            return Compare >= StartDate && Compare < EndDate;
        }

        /// <summary>
        /// Makes sure every employee with at least one full-time month in endDate's year has a
        /// coverage row. It only creates missing rows with key fields and leaves all month columns
        /// as the new entity holds them.
        /// </summary>
        public List<JobLoggerUtility> CalculateMiniCoverage(DateTime endDate)
        {
            string actionMsg = "";
            Results = new List<JobLoggerUtility>();

            var employeeList = EInfo.GetEmployees(this.Co);
            var affordabilityRecords = EmployeeACAAffordability.GetList(this.Co, string.Empty, endDate.Year, 0);
            // Distinct employee ids with any FTE row among the records returned for the year.
            var idList = affordabilityRecords.Where(a => a.IsFTE.ToBool()).Select(a => a.Id).Distinct().ToList();
            var coverageList = EmployeeACACoverage.GetList(this.Co, "", endDate.Year);

            foreach (var employeeId in idList)
            {
                var coverage = coverageList.Where(e => e.Id == employeeId).FirstOrDefault();
                // Looked up in the unfiltered employee list, so any tax form is accepted here.
                var employee = employeeList.Where(e => e.Id == employeeId).FirstOrDefault();
                if (coverage == null)
                {
                    actionMsg = string.Format("No coverage record for {0},{1} ({2}). Adding.", employee.LastName, employee.FirstName, employee.Id);
                    Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));
                    coverage = EmployeeACACoverage.CreateEntity();
                    coverage.Co = this.Co;
                    coverage.Id = employeeId;
                    coverage.Year = endDate.Year.ToString();
                    coverage.IsCorrection = bool.FalseString;
                    // Both save outcomes are logged at Information level.
                    bool result = coverage.Save();

                    if (result)
                    {
                        actionMsg = "Coverage record successfully added";
                        Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));
                    }
                    else
                    {
                        actionMsg = "Error saving coverage record";
                        Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));
                    }

                }

            }

            return Results;
        }

        /// <summary>
        /// Builds or updates each W2 employee's yearly coverage row from saved affordability rows.
        /// With month 12, every month of checkDate's year is processed and the company form is
        /// written at the end. Any other month processes only that month and returns before the
        /// form. Month columns are named by the month number, so rows and columns line up.
        /// </summary>
        public List<JobLoggerUtility> CalculateCoverage(DateTime checkDate, int month = 12)
        {
            string actionMsg = "";
            // Used only to test whether a termination falls before the year began.
            DateTime yearStart = new DateTime(checkDate.Year, 1, 1);

            Results = new List<JobLoggerUtility>();
            if (month == 12)
            {
                actionMsg = String.Format("Process Called for Year Ending {0}", checkDate.ToShortDateString());
                Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));
            }
            else
            {
                actionMsg = String.Format("Process Called for Month {0}/{1}", month, checkDate.Year);
                Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));
            }

            // With a blank setup, the period lengths are read from the blank entity.
            if (AcaSetupEntity == null) { AcaSetupEntity = new CAffordableCareActSetup(); }
            var affordabilityRecords = EmployeeACAAffordability.GetList(this.Co, string.Empty, checkDate.Year, 0);
            if (affordabilityRecords == null) { affordabilityRecords = new List<EmployeeACAAffordability>(); }

            var coverageRecords = EmployeeACACoverage.GetList(this.Co, string.Empty, checkDate.Year);
            if (coverageRecords == null) { coverageRecords = new List<EmployeeACACoverage>(); }

            DateTime checkDateA = checkDate;
            // For a partial run, checkDateA is the last day of the chosen month. It is used only
            // to pick which dependents belong to the tax year.
            if (month < 12)
            {
                checkDateA = DateUtility.LastDayOfMonth(new DateTime(checkDate.Year, month, 1));
            }

            var employeeTypes = CEmpType.GetList(this.Co);
            // Plans are fetched with an empty date argument, then limited to Health and Medical
            // types and ordered by start date.
            var insurancePlans = CInsPlan.GetInsurancePlans(this.Co, "");
            insurancePlans = insurancePlans.Where(c => c.InsType == "Health" || c.InsType == "Medical").OrderBy(c => c.StartDate).ToList();
            var employees = EInfo.GetEmployees(this.Co);
            employees = employees.Where(e => e.TaxForm == "W2").ToList();
            if (AcaEntity == null) { AcaEntity = new CAffordableCareAct(); }

            foreach (var employee in employees)
            {
                // offerQualifying and offerSafeHarbor go false when a month's coverage or
                // safe-harbor code differs from the previous month's. offerMethod and
                // offerTransition carry the previous month's codes.
                var offerQualifying = true;
                var offerMethod = "";
                var offerTransition = "";
                var offerSafeHarbor = true;
                var exposed = false;
                // Later set from whether any of the processed months is full time.
                var isPartTimeEmployee = true;

                List<EDep> dependentList = EDep.GetList(employee.Co, employee.Id);
                List<EDep> taxYearDependentList = new List<EDep>();
                var empTypeHistorys = EInfoEmpTypeHistory.GetList(employee.Co, employee.Id);
                foreach (var dependent in dependentList)
                {
                    var startDate = dependent.StartDate.ToDate();
                    var endDate = dependent.EndDate.ToDate();

                    // Keeps dependents whose start or end year is the tax year, whose range spans
                    // it, or whose two dates both convert to DateTime.MinValue. A dependent from
                    // Y-2 to Y+1 is kept for year Y.
                    if (startDate.Year == checkDateA.Year || endDate.Year == checkDateA.Year || ((startDate.Year <= checkDateA.Year && endDate.Year >= checkDateA.Year) || (startDate == DateTime.MinValue && endDate == DateTime.MinValue)))
                    {
                        taxYearDependentList.Add(dependent);
                    }
                }


                // All enrollments regardless of date, joined to the health plans and ordered by
                // start date, then coverage level. Later loops that keep the last match therefore
                // take the latest-starting row.
                var empInsurances = EIns.GetInsurances(employee.Co, employee.Id, DateTime.MinValue);
                empInsurances = (from x in empInsurances
                                 join y in insurancePlans on x.Icode equals y.Icode
                                 select x).ToList();
                empInsurances = empInsurances.OrderBy(s => s.StartDate.ToDate()).ThenBy(s => s.OvDepPlan).ToList();

                actionMsg = string.Format("Evaluating Employee {0} : {1},{2} ", employee.Id, employee.LastName, employee.FirstName);
                Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));

                List<EmployeeACAAffordability> allFteMonthsForEmployee = affordabilityRecords.Where(a => a.Id == employee.Id).ToList();
                if (allFteMonthsForEmployee == null) allFteMonthsForEmployee = new List<EmployeeACAAffordability>();
                // Measured over the whole year before the month filter below, so a monthly run
                // keeps an employee who was full time in any month.
                var noFTEMonths = allFteMonthsForEmployee.Where(a => a.IsFTE.ToBool()).Count() == 0;
                if (month != 12)
                {
                    allFteMonthsForEmployee = allFteMonthsForEmployee.Where(a => a.Month == month.ToString()).ToList();
                }

                actionMsg = string.Format("Employee {0}: {1}, {2} - FTEMonths - {3}, Month - {4}.", employee.Id, employee.LastName, employee.FirstName, noFTEMonths.ToString(), month.ToString());
                Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));

                // Existing coverage row for the employee in this year, if any.
                var newCoverage = coverageRecords.Where(c => c.Id == employee.Id).FirstOrDefault();
                var isNew = false;

                if (newCoverage == null)
                {
                    // A new row has every recalc flag true and a new guid that links its
                    // dependents.
                    newCoverage = EmployeeACACoverage.CreateEntity(true);
                    newCoverage.Co = employee.Co;
                    newCoverage.Id = employee.Id;
                    newCoverage.Year = checkDate.Year.ToString();
                    newCoverage.AllowRecalc = true.ToString();
                    newCoverage.AllowRecalc1 = true.ToString();
                    newCoverage.AllowRecalc2 = true.ToString();
                    newCoverage.AllowRecalc3 = true.ToString();
                    newCoverage.AllowRecalc4 = true.ToString();
                    newCoverage.AllowRecalc5 = true.ToString();
                    newCoverage.AllowRecalc6 = true.ToString();
                    newCoverage.AllowRecalc7 = true.ToString();
                    newCoverage.AllowRecalc8 = true.ToString();
                    newCoverage.AllowRecalc9 = true.ToString();
                    newCoverage.AllowRecalc10 = true.ToString();
                    newCoverage.AllowRecalc11 = true.ToString();
                    newCoverage.AllowRecalc12 = true.ToString();
                    newCoverage.CoverageGuid = Guid.NewGuid().ToString();
                    isNew = true;
                }

                // No new row is created for an employee without FTE months.
                if (newCoverage.IsNewEntity && noFTEMonths)
                {
                    actionMsg = string.Format("Skipping Employee {0}: {1}, {2} - No FTE affordability records found.", employee.Id, employee.LastName, employee.FirstName);
                    Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));
                    continue;  //continue for next employee
                }

                actionMsg = string.Format("Processing Employee {0} : {1},{2} ", employee.Id, employee.LastName, employee.FirstName);
                Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Debug));

                // An existing row for an employee with no FTE months in the year is deleted.
                if (newCoverage.IsExistingEntity && noFTEMonths)
                {
                    actionMsg = "Employee " + employee.Id + " does not have any full time affordability records for the year. Deleting coverage.";
                    Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));
                    newCoverage.Delete();
                    continue;  //continue for next employee
                }

                try
                {
                    List<CoverageData> cdList = new List<CoverageData>();
                    // True when none of the months being processed is full time. In a monthly run
                    // this looks only at that month.
                    isPartTimeEmployee = allFteMonthsForEmployee.Where(a => a.IsFTE.ToBool()).Count() == 0;

                    // One pass per affordability row. The row's Month picks the column names
                    // written below.
                    foreach (var item in allFteMonthsForEmployee)
                    {
                        // Last day of the row's month in checkDate's year. Plan date tests and the
                        // dependent overlap use it.
                        DateTime endOfMonth = DateUtility.LastDayOfMonth(new DateTime(checkDate.Year, item.Month.ToInt(), 1));

                        actionMsg = String.Format("Checking Month {0} ", item.Month);
                        Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Debug));

                        // Only existing rows honour the per-month recalc flag. For month 4 the
                        // property read is "AllowRecalc4".
                        if (isNew == false && newCoverage.GetProperty("AllowRecalc" + item.Month).ToBool() == false)
                        {
                            actionMsg = "Skipping Month " + item.Month + ": Do not recalculate entry.";
                            Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));
                            continue;
                        }

                        // Excluded months are skipped on existing rows, while a new row still gets
                        // them filled.
                        if (isNew == false && item.Exclude.ToBool())
                        {
                            actionMsg = "Skipping Month " + item.Month + ": Excluded";
                            Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));
                            continue;
                        }

                        // Clears this month's flag on every stored dependent first, so only
                        // dependents found covered again below are set back to true.
                        if (newCoverage.Dependents != null)
                        {
                            foreach (var covDep in newCoverage.Dependents)
                            {
                                covDep.SetProperty("Month" + item.Month, bool.FalseString);
                            }
                        }

                        CInsPlan actualCoverageRecord = null;
                        // Plan row for the minimum coverage code whose range covers the month end:
                        // it starts before the month end and ends on or after it.
                        if (string.IsNullOrEmpty(item.MinCoverageCode) == false)
                        {
                            actualCoverageRecord = insurancePlans.Where(i => i.Icode == item.MinCoverageCode
                                                                && i.StartDate.ToDate() < endOfMonth
                                                                && i.EndDate.ToDate() >= endOfMonth).FirstOrDefault();
                        }

                        CInsPlan selectedCoverageRecord = null;
                        if (string.IsNullOrEmpty(item.ActCoverageCode) == false)
                        {
                            selectedCoverageRecord = insurancePlans.Where(i => i.Icode == item.ActCoverageCode
                                                                && i.StartDate.ToDate() < endOfMonth
                                                                && i.EndDate.ToDate() >= endOfMonth).FirstOrDefault();
                        }

                        // Built from the month's stored results. Its CoverageCode and
                        // SafeHarborCode are read further down as defaults for the offer and
                        // safe-harbor codes.
                        CoverageData cd = new CoverageData(this.AcaEntity);
                        cd.month = item.Month.ToInt();
                        cd.id = item.Id;
                        cd.coverageWasAffordable = item.IsAffordable.ToBool();
                        cd.coverageWasOffered = item.OfferedInsurance.ToBool();
                        cd.employeeCost = item.MinCoverageCost.ToDouble();
                        cd.isMarried = employee.MaritalStatus.EqualsIgnoreCase("M");
                        cd.selfInsured = actualCoverageRecord == null ? false : actualCoverageRecord.SelfCovered.ToBool();
                        cd.thirdPartyInsuranceOffered = item.ThirdPartyInsuranceOffered.ToBool();
                        cd.partTimeEmployee = isPartTimeEmployee;
                        cd.waivedCoverage = item.DeclinedCoverage.ToBool();
                        // The lower of actual and minimum cost is reported, so minimum 120 and
                        // actual 80 gives 80.
                        if (item.ActCoverageCost.ToDouble() < item.MinCoverageCost.ToDouble())
                        {
                            cd.employeeCost = item.ActCoverageCost.ToDouble();
                        }

                        // The spouse-coverage condition comes from the minimum plan when found,
                        // otherwise from the actual plan.
                        if (actualCoverageRecord != null)
                            cd.conditionalCoverage = actualCoverageRecord.SpousePremiumDesc.ToUpper() == "CONDITIONAL";
                        else if (selectedCoverageRecord != null)
                            cd.conditionalCoverage = selectedCoverageRecord.SpousePremiumDesc.ToUpper() == "CONDITIONAL";

                        //Here we check have any early termination
                        DateTime monthStart = new DateTime(item.Year.ToInt(), item.Month.ToInt(), 1);
                        DateTime monthEnd = monthStart.AddMonths(1);
                        monthEnd = monthEnd.AddDays(-1);

                        DateTime firstOfYear = new DateTime(item.Year.ToInt(), 1, 1);

                        bool partialMonth = false; 

                        // Company offer settings are the default. A selected plan with any of the
                        // four flags set replaces all four, so its unset flags become false.
                        cd.isOfferQualifying = AcaEntity.OfferQualifying.ToBool();
                        cd.isOfferPercent = AcaEntity.OfferPercent.ToBool();
                        cd.isOfferTransition = AcaEntity.OfferTransition.ToBool();
                        cd.isOfferQOTransition = AcaEntity.OfferQOTransition.ToBool();

                        //use the plan's offer settings when it has any
                        if (selectedCoverageRecord != null)
                        {
                            if (selectedCoverageRecord.OfferQualifying.ToBool() || 
                                selectedCoverageRecord.OfferPercent.ToBool() || 
                                selectedCoverageRecord.OfferTransition.ToBool() || 
                                selectedCoverageRecord.OfferQOTransition.ToBool())
                            {
                                cd.isOfferQualifying = selectedCoverageRecord.OfferQualifying.ToBool();
                                cd.isOfferPercent = selectedCoverageRecord.OfferPercent.ToBool();
                                cd.isOfferTransition = selectedCoverageRecord.OfferTransition.ToBool();
                                cd.isOfferQOTransition = selectedCoverageRecord.OfferQOTransition.ToBool();
                            }
                        }

                        DateTime termDate = employee.TermDate.ToDate();
                        DateTime endPeriod = new DateTime(termDate.Year, termDate.AddMonths(1).Month, 1);
                        DateTime endOfMonth1 = endPeriod.AddDays(-1);
                        DateTime losDate = employee.LOSDate;
                        DateTime hireDate = employee.HireDate.ToDate();

                        // Decides whether the employee counts as terminated (exposed) for the
                        // month and whether the month is partial. Cases are checked in order and
                        // the first match wins. This case is a term date before LOS with LOS on or
                        // before the month start, which is treated as active.
                        if (string.IsNullOrEmpty(employee.TermDate) == false && termDate < losDate && losDate <= monthStart)
                        {
                            exposed = false;
                            cd.isTerminated = false;
                        }
                        else if (losDate < termDate && termDate <= monthStart)
                        {
                            // LOS before the term date and termination on or before the month
                            // start: terminated for the whole month.
                            exposed = true;
                            cd.isTerminated = true;
                        }
                        else if (string.IsNullOrEmpty(employee.TermDate) == false && monthEnd < hireDate && hireDate.Year == monthEnd.Year)
                        {
                            // With a term date present, a month that ends before a hire date in
                            // the same year also counts as terminated.
                            exposed = true;
                            cd.isTerminated = true;
                        }
                        else if (DoesDateFallBetween(losDate, monthStart, monthEnd))
                        {
                            // LOS inside the month. A termination inside the same month after LOS
                            // makes a terminated partial month; otherwise it is a partial month
                            // without termination.
                            if (DoesDateFallBetween(termDate, monthStart, monthEnd))
                            {
                                if (losDate < termDate)
                                {
                                    partialMonth = true;
                                    exposed = true;
                                    cd.isTerminated = true;
                                    cd.partialMonth = true;
                                }
                                else
                                {
                                    exposed = false;
                                    cd.isTerminated = false;
                                    cd.partialMonth = true;
                                }
                            }
                            else
                            {
                                exposed = false;
                                cd.isTerminated = false;
                                // LOS on the first of the month is a full month, and any later day
                                // makes the month partial.
                                if (losDate != monthStart)
                                {
                                    cd.partialMonth = true;
                                }
                            }
                        }
                        else if (DoesDateFallBetween(termDate, monthStart, monthEnd))
                        {
                            // Termination inside the month without LOS in it: a terminated partial
                            // month.
                            partialMonth = true;
                            exposed = true;
                            cd.isTerminated = true;
                            cd.partialMonth = true;
                        }
                        else if (DoesDateFallBetween(hireDate, monthStart, monthEnd))
                        {
                            // Hire inside the month makes the month partial unless the hire was on
                            // the first.
                            exposed = false;
                            cd.isTerminated = false;
                            if (hireDate != monthStart)
                            {
                                cd.partialMonth = true;
                            }
                        }
                        else
                        {
                            // None of the dates falls in the month.
                            partialMonth = false;
                            exposed = false;
                            cd.isTerminated = false;
                            cd.partialMonth = false;
                        }


                        // adjEIns will hold the enrollment in the actual plan that overlaps the
                        // month, and coverageCDPlan a COBRA enrollment that touches the month.
                        EIns adjEIns = null;
                        EIns coverageCDPlan = null;
                        if (string.IsNullOrEmpty(item.ActCoverageCode) == false)
                        {
                            string actionMsg1 = String.Format("Checking Actual Coverage Info {0} ", item.ActCoverageCode);
                            Results.Add(new JobLoggerUtility(actionMsg1, JobLoggerUtility.ProgressLogLevel.Debug));

                            //EIns
                            foreach (var employeePlan in empInsurances)
                            {
                                // A COBRA row counts when it spans the first of the month or
                                // starts or ends in that month. With the sorted list, the last
                                // such row wins.
                                if (employeePlan.IsCobra.ToBool())
                                {
                                    if ((employeePlan.StartDate.ToDate() <= monthStart && employeePlan.EndDate.ToDate() >= monthStart)
                                       || employeePlan.StartDate.ToDate().Month == monthStart.Month && employeePlan.StartDate.ToDate().Year == monthStart.Year
                                       || employeePlan.EndDate.ToDate().Month == monthStart.Month && employeePlan.EndDate.ToDate().Year == monthStart.Year)
                                    {
                                        coverageCDPlan = employeePlan;
                                    }
                                }
                            }

                            bool currentYearCorrection = false;
                            // Placeholder entity. Its IsExistingEntity is checked later to tell
                            // whether a real row replaced it.
                            EIns coveredDeclinedPlan = new EIns();
                            // Among rows in the actual plan, the first one overlapping the month
                            // becomes adjEIns. Rows in other plans, and every row after adjEIns is
                            // found, become coveredDeclinedPlan when they start or end in the
                            // month, with the last such row winning.
                            foreach (var employeePlan in empInsurances)
                            {
                                if (employeePlan.Icode.EqualsIgnoreCase(item.ActCoverageCode))
                                {
                                    currentYearCorrection = true;
                                }
                                else { currentYearCorrection = false; }

                                if (currentYearCorrection == false || adjEIns != null)
                                {
                                    if ((employeePlan.StartDate.ToDate().Month == monthStart.Month && employeePlan.StartDate.ToDate().Year == monthStart.Year) ||
                                       (employeePlan.EndDate.ToDate().Month == monthStart.Month && employeePlan.EndDate.ToDate().Year == monthStart.Year))
                                    {
                                        coveredDeclinedPlan = employeePlan;
                                    }
                                }
                                else if (employeePlan.StartDate.ToDate() <= monthEnd && employeePlan.EndDate.ToDate() >= monthStart)
                                {
                                    adjEIns = employeePlan;
                                }
                            }

                            // Adjusts the enrollment's start date using the selected plan's
                            // CoverageStartCode.
                            if (adjEIns != null && selectedCoverageRecord != null)
                            {
                                adjEIns.AdjustEmployeeInsuranceStartDate(monthStart, employee, selectedCoverageRecord.CoverageStartCode);
                            }

                            // Holds the coverage end used below. That is the adjusted enrollment
                            // end when both an enrollment and a plan exist, otherwise the term
                            // date.
                            DateTime startDate = new DateTime();
                            if (string.IsNullOrEmpty(employee.TermDate) == false && employee.TermDate.ToDate() > employee.LOSDate)
                            {
                                if (selectedCoverageRecord != null)
                                {
                                    if (adjEIns != null)
                                    {
                                        adjEIns.AdjustEmployeeInsuranceEndDate(employee, selectedCoverageRecord.CoverageEndCode);
                                        startDate = adjEIns.EndDate.ToDate();
                                    }
                                    else
                                    {
                                        startDate = termDate;
                                    }
                                }
                                else
                                {
                                    startDate = termDate;
                                }

                                // A termination month whose coverage end reaches the month's last
                                // day is treated as a full covered month. A term on the 15th with
                                // coverage ending on the 30th of a 30-day month clears both flags.
                                if (termDate.Month == monthEnd.Month && startDate.Day >= monthEnd.Day && termDate.Year == startDate.Year)
                                {
                                    partialMonth = false;
                                    exposed = false;
                                    cd.partialMonth = false;
                                    cd.isTerminated = false;
                                }
                                else if (termDate.Month == monthStart.Month && startDate.Day != 1 && termDate.Year == startDate.Year)
                                {
                                    // A termination month with coverage ending on a day other than
                                    // the first is a terminated partial month.
                                    partialMonth = true;
                                    exposed = true;
                                    cd.isTerminated = true;
                                }
                                else if (termDate < monthStart)
                                {
                                    // Termination before the month: terminated.
                                    exposed = true;
                                    cd.isTerminated = true;
                                }
                            }

                            // Every exposed month is marked terminated. A termination in an
                            // earlier year also sets isPartTimeEmployee false, which later months
                            // of this employee pick up.
                            if (exposed == true)
                            {
                                cd.isTerminated = true;

                                if (termDate.Year < monthStart.Year)
                                {
                                    cd.isTerminatedPreviousYear = true;
                                    isPartTimeEmployee = false;
                                }
                            }

                            // Any COBRA enrollment touching the month marks the month as on COBRA.
                            if (coverageCDPlan != null)
                            {
                                cd.isOnCobra = true;
                            }

                            if (exposed == true)
                            {
                                if (partialMonth == true)
                                {
                                    cd.partialMonth = true;
                                }
                            }

                            // Dependent month flags are written only when an actual-plan
                            // enrollment was found.
                            if (adjEIns != null)
                            {
                                actionMsg1 = String.Format("Checking Dependent Information [{0} Found]", taxYearDependentList.Count);
                                Results.Add(new JobLoggerUtility(actionMsg1, JobLoggerUtility.ProgressLogLevel.Debug));

                                List<EInsCoveredDep> eInsCoveredDepList = EInsCoveredDep.GetDependentList(employee.Co, 
                                                                            employee.Id, adjEIns.EinsID);

                                // When that enrollment has no covered dependents, the
                                // coveredDeclinedPlan row's dependents are used instead. That row
                                // becomes adjEIns if it has any.
                                if (eInsCoveredDepList.Count == 0 && coveredDeclinedPlan.IsExistingEntity) { 
                                    eInsCoveredDepList = EInsCoveredDep.GetDependentList(employee.Co, employee.Id, coveredDeclinedPlan.EinsID);
                                 
                                    if (eInsCoveredDepList.Count > 0)
                                    {
                                        adjEIns = coveredDeclinedPlan;
                                    }
                                }

                                foreach (var covDep in eInsCoveredDepList)
                                {
                                    // Covered dependents must be in the tax-year dependent list.
                                    // Others are logged as errors and skipped.
                                    var dependent = taxYearDependentList.Where(ed => ed.DependentID == covDep.DependentID).Take(1).SingleOrDefault();

                                    if (dependent == null)
                                    {
                                        actionMsg1 = string.Format("Failed to locate dependent for employee. DependentID : {0}", covDep.DependentID);
                                        Results.Add(new JobLoggerUtility(actionMsg1, JobLoggerUtility.ProgressLogLevel.Error));
                                        continue; //continue for cov dep eInsCoveredDepList
                                    }

                                    if (newCoverage.Dependents == null)
                                    {
                                        newCoverage.Dependents = new List<EmployeeACACoverageDependents>();
                                    }

                                    // A new coverage dependent copies the dependent's name, birth
                                    // date and SSN and shares the coverage row's guid.
                                    var newCovDep = newCoverage.Dependents.Where(dep => dep.DependentID == covDep.DependentID).Take(1).SingleOrDefault();

                                    if (newCovDep == null)
                                    {
                                        newCovDep = EmployeeACACoverageDependents.CreateEntity(true);
                                        newCovDep.DependentID = covDep.DependentID;
                                        newCovDep.FirstName = dependent.FirstName;
                                        newCovDep.LastName = dependent.LastName;
                                        newCovDep.BirthDate = dependent.BirthDate;
                                        newCovDep.Ssn = dependent.Ssn;
                                        newCovDep.Co = employee.Co;
                                        newCovDep.Id = employee.Id;
                                        newCovDep.CoverageGuid = newCoverage.CoverageGuid;
                                        newCoverage.Dependents.Add(newCovDep);
                                    }

                                    bool offered = false;
                                    DateTime depStartDate = new DateTime(item.Year.ToInt(), item.Month.ToInt(), 1);

                                    // Covered in the month when the dependent's coverage starts
                                    // before the month's last day and ends after its first day. A
                                    // start on the last day does not count.
                                    if (covDep.StartDate.ToDate() < endOfMonth
                                        && covDep.EndDate.ToDate() > depStartDate)
                                    {
                                        offered = true;
                                    }

                                    // Writes for example "Month4" as "True" or "False" on the
                                    // dependent.
                                    newCovDep.SetProperty("Month" + item.Month, offered.ToString());
                                }
                            }
                        }

                        // Initial-period checks run only for months with no offer and no
                        // termination.
                        if (cd.coverageWasOffered == false && exposed == false)
                        {
                            // The employee's FTE type wins, then the company's, then "Hours". In
                            // Hours mode the stored hours decide FT or PT against the threshold;
                            // otherwise the base type of the employee's current type is used.
                            string updatedEmpType = string.IsNullOrWhiteSpace(employee.ACAFTECalcType) ? AcaEntity.FTECalcType : employee.ACAFTECalcType;
                            if (string.IsNullOrWhiteSpace(updatedEmpType))
                            {
                                updatedEmpType = "Hours";
                            }
                            string empType = "";
                            if (updatedEmpType.EqualsIgnoreCase("Hours"))
                            {
                                empType = "FT";
                                if (item.HoursWorked.ToDouble() < _MonthlyHoursWorked)
                                {
                                    empType = "PT";
                                }
                            }
                            else
                            {
                                var cet = employeeTypes.Where(c => c.EmpType == employee.EmpType).FirstOrDefault();
                                if (cet != null)
                                {
                                    empType = cet.BaseEmpType;
                                }
                            }

                            // Full-time path, also taken when the employee has no type.
                            if (string.IsNullOrEmpty(employee.EmpType) || empType == "FT")
                            {
                                // Taken for employees never terminated, or terminated before the
                                // year started with no rehire date. Other terminated employees go
                                // to the rehire rule below.
                                if (string.IsNullOrEmpty(employee.TermDate) || (string.IsNullOrEmpty(employee.TermDate) == false && string.IsNullOrEmpty(employee.RehireDate) && employee.TermDate.ToDate() < yearStart))
                                {
                                    // The measurement start is the hire date, or the latest end
                                    // date in the type history when that row has one.
                                    DateTime firstDate = employee.HireDate.ToDate();

                                    if (empTypeHistorys.Count > 0)
                                    {
                                        var orderedHistorys = empTypeHistorys.OrderByDescending(e => e.EndDate.ToDate()).ToList();
                                        var availableHistoryData = orderedHistorys.FirstOrDefault();

                                        if (availableHistoryData != null && string.IsNullOrEmpty(availableHistoryData.EndDate) == false)
                                        {
                                            firstDate = availableHistoryData.EndDate.ToDate();
                                        }
                                    }

                                    var initialMeasurementPeriodMonths = AcaSetupEntity.InitialMeasurementPeriodMonths.ToInt();
                                    var newFirstDate = firstDate.AddMonths(initialMeasurementPeriodMonths);
                                    // First of the month after adding the measurement months. A
                                    // start on the 10th of month 3 with 12 months gives the first
                                    // of month 3 a year later.
                                    DateTime endOfInitialMeasurement = new DateTime(newFirstDate.Year, newFirstDate.Month, 1);

                                    // With no enrollments the placeholder stays non-null.
                                    // Otherwise the first enrollment that starts at or after that
                                    // point, or starts by it and ends on or after the window
                                    // start, is picked, and the result is null if none qualifies.
                                    EIns initialEmpPlan = EIns.CreateEntity();
                                    if (empInsurances.Count > 0)
                                    {
                                        initialEmpPlan = empInsurances.Where(e => e.StartDate.ToDate() >= endOfInitialMeasurement 
                                                    || (e.StartDate.ToDate() <= endOfInitialMeasurement && (e.EndDate.ToDate() >= endOfInitialMeasurement 
                                                        || e.EndDate.ToDate() >= firstDate)))
                                                        .FirstOrDefault();
                                    }

                                    //recalc initial period logic
                                    if (monthEnd < endOfInitialMeasurement && monthStart > firstDate && initialEmpPlan != null)
                                    {
                                        // Months strictly inside the window, starting after its
                                        // start and ending before its end, are initial when an
                                        // enrollment was picked.
                                        cd.isInInitialPeriod = true;
                                    }
                                    // Any month before the hire date is put in the initial period.
                                    // So is every month when there is a termination date and the
                                    // measurement period after hire extends past it.
                                    if (monthStart < employee.HireDate.ToDate() || (string.IsNullOrEmpty(employee.TermDate) == false && employee.HireDate.ToDate().AddMonths(initialMeasurementPeriodMonths) > employee.TermDate.ToDate()))
                                    {
                                        cd.isInInitialPeriod = true;
                                    }

                                }
                                else
                                {
                                    // A rehire more than 81 days after the termination opens a new
                                    // initial period of three months. It covers months starting on
                                    // or after the rehire date and before the rehire date plus
                                    // three months.
                                    if (employee.RehireDate.ToDate().Subtract(employee.TermDate.ToDate()).Days > 81)
                                    {
                                        if (monthStart >= employee.RehireDate.ToDate())
                                        {
                                            if (employee.RehireDate.ToDate().AddMonths(3) > monthStart)
                                            {
                                                cd.isInInitialPeriod = true;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (empType == "S" || empType == "PT")
                            {
                                // Part-time and seasonal path. A rehire more than 81 days after
                                // termination restarts both windows from the rehire date.
                                bool rehire = false;

                                if (string.IsNullOrEmpty(employee.RehireDate) == false)
                                {
                                    if (employee.RehireDate.ToDate().Subtract(employee.TermDate.ToDate()).Days <= 81)
                                        rehire = false;
                                    else
                                        rehire = true;
                                }

                                var monthsToCheck = AcaSetupEntity.InitialMeasurementPeriodMonths.ToInt();
                                var monthstoCheck2 = AcaSetupEntity.InitialAdminPeriodMonths.ToInt();

                                DateTime measureCheck = employee.HireDate.ToDate().AddMonths(monthsToCheck);
                                if (rehire)
                                {
                                    measureCheck = employee.RehireDate.ToDate().AddMonths(monthsToCheck);
                                }

                                // Months starting on or before the end of the measurement window
                                // are initial, and so are months starting before the end of the
                                // administrative window. A month starting exactly on the
                                // measurement end is included; one starting exactly on the admin
                                // end is not.
                                if (monthStart <= measureCheck)
                                {
                                    cd.isInInitialPeriod = true;
                                }

                                DateTime adminCheck = employee.HireDate.ToDate().AddMonths(monthstoCheck2);
                                if (rehire)
                                {
                                    adminCheck = employee.RehireDate.ToDate().AddMonths(monthstoCheck2);
                                }

                                if (monthStart < adminCheck)
                                {
                                    cd.isInInitialPeriod = true;
                                }
                            }
                        }

                        // hasDependents is set only when the plan is not self-insured and some
                        // tax-year dependent's relationship is not Spouse.
                        if (cd.selfInsured == false)
                        {
                            foreach (var dep in taxYearDependentList)
                            {
                                if (dep.Relationship.EqualsIgnoreCase("Spouse") == false)
                                {
                                    cd.hasDependents = true;
                                    break;
                                }
                            }
                        }

                        // Offer flags and coverage standards come from the selected plan. With no
                        // selected plan they stay at the CoverageData defaults.
                        if (selectedCoverageRecord != null)
                        {
                            if (string.IsNullOrEmpty(selectedCoverageRecord.SpousePremiumDesc) == false)
                            {
                                cd.spouseCoverageOffered = true;
                            }

                            if (string.IsNullOrEmpty(selectedCoverageRecord.ChildPremiumDesc) == false || string.IsNullOrEmpty(selectedCoverageRecord.FamilyPremiumDesc) == false)
                            {
                                cd.dependentCoverageOffered = true;
                            }

                            cd.coverageMetRequirements = selectedCoverageRecord.MeetsMinimumEssentialCoverage.ToBool() && selectedCoverageRecord.MeetsMinimumValue.ToBool();
                            cd.minimumValue = selectedCoverageRecord.MeetsMinimumValue.ToBool();
                            cd.minimumEssentialCoverage = selectedCoverageRecord.MeetsMinimumEssentialCoverage.ToBool();
                        }

                        // Coverage counts as received when an actual code exists and the level is
                        // not "None" in any case.
                        cd.receivedCoverage = string.IsNullOrEmpty(item.ActCoverageCode)==false && !(string.Equals(item.ActCoverageLevel, "None", StringComparison.CurrentCultureIgnoreCase));
                        cd.fullTimeEmployee = item.IsFTE.ToBool();

                        // Months without an offer carry an empty offer method.
                        if (cd.coverageWasOffered == false)
                        {
                            cd.offerMethod = "";
                        }

                        // For month 7 the columns are "Month7Cost", "Month7CoverageCode",
                        // "Month7SafeHarborCode" and "AllowRecalc7".
                        string costColumn = String.Format("Month{0}Cost", item.Month);
                        string coverageCodeColumn = String.Format("Month{0}CoverageCode", item.Month);
                        string safeHarborCodeColumn = String.Format("Month{0}SafeHarborCode", item.Month);
                        string allowRecalcColumn = String.Format("AllowRecalc{0}", item.Month);

                        // For offered months, the offer code comes from the selected plan, then
                        // from the minimum plan. When neither gives one, CoverageData's own code
                        // is used.
                        string offerCode = "";
                        if (cd.coverageWasOffered)
                        {
                            if (selectedCoverageRecord != null)
                            {
                                offerCode = selectedCoverageRecord.OfferCode;    //OfferCode: "1H"
                            }
                            if (string.IsNullOrWhiteSpace(offerCode) && actualCoverageRecord != null)
                            {
                                offerCode = actualCoverageRecord.OfferCode;
                            }
                        }
                        if (string.IsNullOrWhiteSpace(offerCode))
                        {
                            offerCode = cd.CoverageCode;             //CoverageCode: 1C-1H
                        }

                        double employeeCost = cd.employeeCost;
                        // These offer codes report zero cost.
                        switch (offerCode)
                        {
                            case "1A":
                            case "1F":
                            case "1G":
                            case "1H":
                            case "1I":
                                employeeCost = 0;
                                break;
                        }

                        // Zero is written as "0.00"; other costs use the double's default string.
                        string empCost = employeeCost == 0 ? "0.00" : employeeCost.ToString();
                        newCoverage.SetProperty(costColumn, empCost);
                        newCoverage.SetProperty(coverageCodeColumn, offerCode);
                        // A new row copies its overall AllowRecalc into the month's flag.
                        if (isNew) { newCoverage.SetProperty(allowRecalcColumn, newCoverage.AllowRecalc); }

                        // Default comes from CoverageData. The chain below replaces it with the
                        // first case that holds and leaves it when none does.
                        string SafeHarborCode = cd.SafeHarborCode;

                        // "2A" applies when the employee was hired after the month end, was
                        // terminated without a partial month, or was terminated before the month
                        // without a rehire by its end.
                        if (employee.HireDate.ToDate() > endOfMonth  //employee is hired after EOM
                            || (partialMonth == false && cd.isTerminated)  //employee is terminated before EOM
                            || (string.IsNullOrWhiteSpace(employee.TermDate) == false && employee.TermDate.ToDate() < monthStart 
                                && (string.IsNullOrWhiteSpace(employee.RehireDate) || employee.RehireDate.ToDate() > monthEnd)
                               )
                            )
                        {
                            SafeHarborCode = "2A";
                        }
                        else if (cd.isInInitialPeriod && (partialMonth == false || cd.partialMonth == false))
                        {
                            // "2D" applies to initial-period months unless both partial flags are
                            // true.
                            SafeHarborCode = "2D";
                        }
                        else if (((employee.HireDate.ToDate().Month == monthStart.Month
                                    && employee.HireDate.ToDate().Year == monthStart.Year)
                                || (partialMonth == true)
                                || (item.IsFTE.ToBool() == false
                                    && cd.receivedCoverage == false))
                                && (string.IsNullOrWhiteSpace(employee.RehireDate)
                                    || employee.RehireDate.ToDate() > monthStart
                                    && employee.RehireDate.ToDate() < monthEnd))
                        {
                            // "2B" covers the hire month, partial months, and non-FTE months
                            // without coverage. The rehire date must be blank or fall strictly
                            // inside the month; && binds tighter than ||, which gives that
                            // reading.
                            SafeHarborCode = "2B";
                        }
                        else if (cd.waivedCoverage == false && adjEIns != null
                                    && adjEIns.StartDate.ToDate() <= monthStart
                                    && adjEIns.EndDate.ToDate() >= endOfMonth)
                        {
                            // "2C" applies when the employee is enrolled, not waived, for the
                            // whole month.
                            SafeHarborCode = "2C";
                        }
                        else if (cd.thirdPartyInsuranceOffered)
                        {
                            // Third-party offers give "2E", and months without an offer get an
                            // empty code.
                            SafeHarborCode = "2E";
                        }
                        else if (cd.coverageWasOffered == false)
                        {
                            SafeHarborCode = "";
                        }
                        else if (AcaEntity.AffordabilityCalcMethod == "W2" 
                                || (selectedCoverageRecord != null && selectedCoverageRecord.AffordabilityCalcMethod == "W2"))
                        {
                            // "2F", "2G" and "2H" follow the calc method of the company or the
                            // selected plan. The comparison is exact-case, so "W2" matches and
                            // "w2" does not.
                            SafeHarborCode = "2F";
                        }
                        else if (AcaEntity.AffordabilityCalcMethod == "FPL" 
                                || (selectedCoverageRecord != null && selectedCoverageRecord.AffordabilityCalcMethod == "FPL"))
                        {
                            SafeHarborCode = "2G";
                        }
                        else if (AcaEntity.AffordabilityCalcMethod == "PayRate" 
                                || (selectedCoverageRecord != null && selectedCoverageRecord.AffordabilityCalcMethod == "PayRate"))
                        {
                            SafeHarborCode = "2H";
                        }

                        // Coverage that ends inside the month still counts as "2C" when another
                        // enrollment starts 0 or 1 day later. An end on the 14th with a new start
                        // on the 15th is one day apart.
                        if (cd.waivedCoverage == false && adjEIns != null)
                        {
                            if (adjEIns.StartDate.ToDate() <= monthStart 
                                    && DoesDateFallBetween(adjEIns.EndDate.ToDate(), monthStart, endOfMonth) && empInsurances.Count() > 1)
                            {
                                foreach (var emInsp in empInsurances)
                                {
                                    if (DoesDateFallBetween(emInsp.StartDate.ToDate(), monthStart, endOfMonth))
                                    {
                                        if (emInsp.StartDate.ToDate().Subtract(adjEIns.EndDate.ToDate()).Days >= 0 && emInsp.StartDate.ToDate().Subtract(adjEIns.EndDate.ToDate()).Days < 2)
                                        {
                                            SafeHarborCode = "2C";
                                            break; //stop for empLoop
                                        }
                                    }
                                }
                            }
                        }

                        // The month's safe-harbor code and self-insured flag are written last.
                        newCoverage.SetProperty(safeHarborCodeColumn, SafeHarborCode);
                        newCoverage.SetProperty("SelfInsured" + item.Month, cd.selfInsured.ToString());

                        cdList.Add(cd);

                        // Compares this month's codes with those of the previous processed month.
                        if (offerMethod != "" && offerMethod != cd.CoverageCode)
                        {
                            offerQualifying = false;
                        }

                        if (offerTransition != "" && offerTransition != cd.SafeHarborCode)
                        {
                            offerSafeHarbor = false;
                        }

                        offerMethod = cd.CoverageCode;
                        offerTransition = cd.SafeHarborCode;
                    }

                    actionMsg = String.Format("Finished with Employee {0} : {1},{2} ", employee.Id, employee.LastName, employee.FirstName);
                    Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));

                    // Dependents are saved only after the coverage record saves. A failed save
                    // skips them and is logged with the entity's errors.
                    bool coverageSaved = newCoverage.Save();
                    if (!coverageSaved)
                    {
                        actionMsg = string.Format("Failed to Save Coverage Record for Employee {0} : {1},{2} ", employee.Id, employee.LastName, employee.FirstName);
                        Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Error));
                        foreach (var err in newCoverage.Errors)
                        {
                            Results.Add(new JobLoggerUtility(err, JobLoggerUtility.ProgressLogLevel.Error));
                        }
                    }
                    if (coverageSaved && newCoverage.Dependents != null)
                    {

                        foreach (var dependent in newCoverage.Dependents)
                        {
                            dependent.Save();
                        }

                    }

                }
                catch (Exception ex)
                {
                    // The full exception text is logged. The coverage row and its dependents are
                    // not saved when the failure came before the save.
                    actionMsg = string.Format("Caught an Exception while calculating Coverage Record for Employee {0} : {1},{2} ", employee.Id, employee.LastName, employee.FirstName);
                    Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Error));
                    Results.Add(new JobLoggerUtility(ex.ToString(), JobLoggerUtility.ProgressLogLevel.Error));


                }

            }// end loop

            // A monthly run ends here without touching the company form.
            if (month != 12) { return Results; }

            actionMsg = String.Format("Saving Company Record. ");
            Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Information));

            var coverage = EmployeeACACoverage.GetList(this.Co, string.Empty, checkDate.Year);
            // Counts distinct employees with at least one full-time, non-excluded month in the
            // year. An employee full time in three months counts once.
            var testA = affordabilityRecords.Where(a => a.IsFTE.ToBool() && a.Exclude.ToBool() == false).ToList();
            var ids = testA.Select(f => f.Id).Distinct().ToList();
            if (ids == null) ids = new List<string>();

            // The form is keyed on the year's last day.
            DateTime formDate = new DateTime(checkDate.Year, 12, 31);
            var form = CAffordableCareActForm.GetForm(this.Co, formDate, false);
            // A new form starts with AllowRecalc true and a new guid.
            if (form == null || form.IsNewEntity)
            {
                form = CAffordableCareActForm.CreateEntity(true);
                form.Co = this.Co;
                form.PeriodEnd = formDate.ToShortDateString();
                form.Guidfield = Guid.NewGuid().ToString();
                form.AllowRecalc = true.ToString();
            }

      

            // A form with AllowRecalc false is left unchanged.
            if (form.AllowRecalc.ToBool())
            {
                form.FTECount = ids.Count().ToString();
                form.AggregateGroup = AcaEntity.MemberOfAggregateGroup;

                // The first option with an employee form code supplies FormCode. If none has one,
                // FormCode keeps its stored value.
                var availableFormList = SAffordableCareActFormOptions.GetForms(checkDate, ids.Count);
                foreach (var option in availableFormList)
                {
                    if (string.IsNullOrEmpty(option.EmployeeFormCode) == false)
                    {
                        form.FormCode = option.FormCode;
                        break;
                    }
                }

                // The address is set before the name fallback, so a name taken from the chosen
                // address is kept. The company name fills only a blank name.
                this.SetFormAddress(form, checkDate);

                // The EIN is rewritten from the company on every recalculation.
                form.Ein = this.Company.Ein;
                if (string.IsNullOrEmpty(form.Name))
                {
                    form.Name = this.Company.Name;
                }
                // Stamped with the local time as text.
                form.CalculationDate = DateTime.Now.ToString();

                if (form.Save() == false)
                {
                    actionMsg = string.Format("Failed to Save Company Record. ");
                    Results.Add(new JobLoggerUtility(actionMsg, JobLoggerUtility.ProgressLogLevel.Error));
                    foreach (var err in form.Errors)
                    {
                        Results.Add(new JobLoggerUtility(err, JobLoggerUtility.ProgressLogLevel.Error));
                    }
                }
            }

            return Results;
        }

        /// <summary>
        /// Takes the form address from the first of three sources: the address linked in the
        /// company's ACA tax-form settings, then an ACA-type address valid on checkDate, then the
        /// company's own address. The company fallback leaves the form's name alone.
        /// </summary>
        private void SetFormAddress(CAffordableCareActForm form, DateTime checkDate)
        {
            var companyTaxFormSettings = CompanyTaxFormSettings.GetByPrimaryKey(this.Co, CompanyTaxFormSettings.TaxForm_ACA);
            if (companyTaxFormSettings != null && string.IsNullOrEmpty(companyTaxFormSettings.FormAddressGuid) == false)
            {
                var addr = CAddress.GetByIdentityField(companyTaxFormSettings.FormAddressGuid);
                form.Name = addr.Name;
                form.Address1 = addr.Address1;
                form.Address2 = addr.Address2;
                form.City = addr.City;
                form.State = addr.State;
                form.Zip = addr.Zip;
                return;
            }

            // An address is valid when it starts on or before checkDate and ends on or after it.
            // The first such address wins.
            var address = CAddress.GetAddressesByType(this.Co, "ACA").Where(a => a.StartDate.ToDate() <= checkDate && a.EndDate.ToDate() >= checkDate).FirstOrDefault();
            if (address != null)
            {
                form.Name = address.Name;
                form.Address1 = address.Address1;
                form.Address2 = address.Address2;
                form.City = address.City;
                form.State = address.State;
                form.Zip = address.Zip;
                return;
            }

            form.Address1 = Company.Address1;
            form.Address2 = Company.Address2;
            form.City = Company.City;
            form.State = Company.State;
            form.Zip = Company.Zip;
        }

        /// <summary>
        /// The answer is worked out on first read and cached for the instance, so later changes to
        /// CheckDate or AcaEntity have no effect.
        /// </summary>
        private bool _isTimeChecked = false;
        public bool IsTimeForAffordabilityCalc
        {
            get
            {
                if (_isTimeChecked == false)
                {
                    if (this.AcaEntity != null)
                    {
                        // Frequency "E" or blank means it is always time. "ML" means time only
                        // when no entry from another calendar falls between CheckDate and its
                        // month end. Any other value, or no ACA entity, leaves the default true.
                        if (this.AcaEntity.AffordabilityCalcFreq.EqualsIgnoreCase("E") || string.IsNullOrEmpty(this.AcaEntity.AffordabilityCalcFreq))
                        {
                            _isTime = true;
                        }
                        else if (this.AcaEntity.AffordabilityCalcFreq.EqualsIgnoreCase("ML"))
                        {
                            DateTime monthEnd = DateUtility.LastDayOfMonth(this.CheckDate);
                            List<CCalendar> calEnto = CCalendar.GetCalendarEntries(this.Co, false, this.CheckDate, monthEnd);
                            // Entries from the company's own calendar are ignored.
                            calEnto = calEnto.Where(e => e.CalendarId.EqualsIgnoreCase(this.Company.CalendarId) == false).ToList();
                            if (calEnto == null) { calEnto = new List<CCalendar>(); }

                            _isTime = calEnto.Count == 0;
                        }
                    }

                   _isTimeChecked = true;
                }
                return _isTime;
            }
        }

        private bool _isTime = true;
        private bool _isCoverageTimeChecked = false;
        /// <summary>
        /// Due when no entry from a calendar other than the company's lies between CheckDate and
        /// the last day of its month. Like the affordability check, it is cached after the first
        /// read.
        /// </summary>
        public bool IsTimeForCoverageCalc
        {
            get
            {
                if (_isCoverageTimeChecked == false)
                {
                    if (this.AcaEntity != null)
                    {
                        int year = this.CheckDate.Year;
                        int month = this.CheckDate.Month;
                        // December rolls to month 0 of the next year, so month + 1 below builds
                        // the first of January. Month 12 of year Y gives the first of January Y+1
                        // minus a day, the last day of December Y; month 5 gives the last day of
                        // May.
                        if (month == 12)
                        {
                            year++;
                            month = 0;
                        }

                        DateTime monthEnd = new DateTime(year, month + 1, 1);
                        monthEnd = monthEnd.AddDays(-1);

                            List<CCalendar> calEnto = CCalendar.GetCalendarEntries(this.Co, false, this.CheckDate, monthEnd);

                            if(calEnto.Count > 0)
                            {
                                calEnto = calEnto.Where(e => e.CalendarId.EqualsIgnoreCase(this.Company.CalendarId) == false).ToList();
                            }
                            if (calEnto == null) { calEnto = new List<CCalendar>(); }

                            _isCoverageTime = calEnto.Count == 0;
                    }

                    _isCoverageTimeChecked = true;
                }
                return _isCoverageTime;
            }
        }
        private bool _isCoverageTime = true;

        /// <summary>
        /// Removes every non-digit character, so "12-34 5" becomes "12345". Null or empty input is
        /// returned as given.
        /// </summary>
        public static string CleanPhoneNumber(string phoneNumber)
        {
            System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"[^0-9]+");
            if (string.IsNullOrEmpty(phoneNumber) == false)
            {
                return rx.Replace(phoneNumber, "");
            }
            return phoneNumber;
        }

        /// <summary>
        /// True only when a plan spanning the whole month meets minimum essential coverage and is
        /// an existing entity. The first such plan in list order is the one checked.
        /// </summary>
        public static bool GetOfferedMinEssentialCoverage(int year, int month, List<CInsPlan> insPlans)
        {
            bool coverageIsOffered = false;

            DateTime monthStart = new DateTime(year, month, 1);
            DateTime monthEnd = monthStart.AddMonths(1).AddDays(-1);
            var insPlan = insPlans.Where(c => c.StartDate.ToDate() <= monthStart && c.EndDate.ToDate() >= monthEnd && c.MeetsMinimumEssentialCoverage.ToBool()).FirstOrDefault();
            if (insPlan != null)
            {
                if (insPlan.IsExistingEntity)
                {
                    coverageIsOffered = insPlan.MeetsMinimumEssentialCoverage.ToBool();
                }
            }

            return coverageIsOffered;
        }

        /// <summary>
        /// Two-digit start month of the plan, such as "03" for March. A null plan gives "00".
        /// </summary>
        public static string GetPlanStartMonth(int year, CInsPlan provider)
        {
            if (provider == null)
            {
                return "00";
            }
            return provider.StartDate.ToDate().Month.ToString().PadLeft(2, '0');
        }

        /// <summary>
        /// In mini mode, any month with a non-empty safe-harbor code counts. Otherwise a row counts
        /// when it has an actual code other than "None", has a level other than "Waived" (both
        /// compared in any case) and is not excluded.
        /// </summary>
        public static bool IsCoveredAtLeastOneMonth(bool isMini, List<EmployeeACAAffordability> affordability, EmployeeACACoverage coverage)
        {
            if (isMini)
            {
                for (int month = 1; month <= 12; month++)
                {
                    var result = coverage.GetPropertySafe("Month" + month.ToString() + "SafeHarborCode");
                    if (!string.IsNullOrEmpty(result))
                    {
                        return true;
                    }
                }
                return false;
            }

            return affordability.Any(a => string.IsNullOrEmpty(a.ActCoverageCode) == false && !string.Equals(a.ActCoverageCode, "None", StringComparison.CurrentCultureIgnoreCase)
                                                && !string.Equals(a.ActCoverageLevel, "Waived", StringComparison.CurrentCultureIgnoreCase) && a.Exclude.ToBool() == false);

        }

        /// <summary>
        /// Mini mode always reports true; otherwise any full-time row counts.
        /// </summary>
        public static bool IsFTEAtLeastOneMonth(bool isMini, List<EmployeeACAAffordability> affordability)
        {
            if (isMini)
            {
                return true;
            }

            return affordability.Any(a => a.IsFTE.ToBool());
        }

        /// <summary>
        /// Mini mode uses the coverage check. Otherwise any row whose level is not exactly "None"
        /// counts, so a null level or a lower-case "none" also counts.
        /// </summary>
        public static bool IsOfferedAtLeastOneMonth(bool isMini, List<EmployeeACAAffordability> affordability, EmployeeACACoverage coverage)
        {
            if (isMini)
            {
                return CompanyACAUtility.IsCoveredAtLeastOneMonth(isMini, affordability, coverage);
            }

            return affordability.Any(a => a.ActCoverageLevel != "None");
        }

    }
}
