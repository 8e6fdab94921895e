using System;
using System.Collections.Generic;
using System.Linq;
using SelleNex.JobProcessors.JobHelpers.ACA.EFile;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.JobProcessors.JobHelpers
{
    /// <summary>
    /// Builds one company's upstream detail of the ACA e-file: the 1094 transmittal with the
    /// company, its contact and ALE member groups, and one 1095 per employee coverage record of
    /// the year. A company without a form row or coverage records for the year gives null.
    /// </summary>
    public class CompanyACAEFileUtility
    {
        /// <summary>
        /// IRS country codes by country name, for employees' foreign addresses.
        /// </summary>
        private static readonly Dictionary<string, string> CountryCodes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Canada", "CA" }, { "Mexico", "MX" }, { "United Kingdom", "UK" }, { "England", "UK" }, { "Ireland", "EI" },
            { "Germany", "GM" }, { "France", "FR" }, { "Spain", "SP" }, { "Italy", "IT" }, { "Netherlands", "NL" },
            { "Switzerland", "SZ" }, { "Japan", "JA" }, { "China", "CH" }, { "India", "IN" }, { "Philippines", "RP" },
            { "South Korea", "KS" }, { "Australia", "AS" }, { "Brazil", "BR" }, { "Guatemala", "GT" }, { "El Salvador", "ES" },
            { "Dominican Republic", "DR" }, { "Jamaica", "JM" }, { "Colombia", "CO" }, { "Vietnam", "VM" }
        };

        private readonly string Co;
        private readonly DateTime YearEnd;
        private readonly STaxPrepInfo Preparer;
        private readonly bool IsCorrection;
        private readonly int BatchId;
        private readonly string OriginalReceiptId;
        private readonly bool UseStateIds;

        public CompanyACAEFileUtility(string co, DateTime yearEnd, STaxPrepInfo preparer, bool isCorrection, int batchId, string originalReceiptId, string state)
        {
            Co = co;
            YearEnd = yearEnd;
            Preparer = preparer;
            IsCorrection = isCorrection;
            BatchId = batchId;
            OriginalReceiptId = originalReceiptId;
            UseStateIds = !string.IsNullOrEmpty(state);
            JobLogs = new List<JobLoggerUtility>();
        }

        public List<JobLoggerUtility> JobLogs { get; set; }

        /// <summary>
        /// The IRS code of the country, "" for a name the table does not hold (the name is then
        /// sent on its own).
        /// </summary>
        public static string CountryCodeFromCountryName(string countryName)
        {
            string code;
            return CountryCodes.TryGetValue((countryName ?? "").Trim(), out code) ? code : "";
        }

        /// <summary>
        /// The company's 1094-C with a 1095-C per employee, or null when it has nothing to file.
        /// </summary>
        public Form1094CUpstreamDetail ProduceCompanyCForms()
        {
            CAffordableCareActForm form;
            List<EmployeeACACoverage> coverages;
            if (!LoadCompany(out form, out coverages))
            {
                return null;
            }

            CInfo company = CInfo.GetByPrimaryKey(Co);
            CAffordableCareAct acaInfo = CAffordableCareAct.GetByPrimaryKey(Co);
            CompanyContacts contact = GetContact(company);

            Form1094CUpstreamDetail detail = new Form1094CUpstreamDetail(form);
            detail.SubmissionId = BatchId;
            detail.SetCompanyInformation(acaInfo);
            detail.AddContact(contact);

            detail.Form1095CUpstreamDetail = new List<Form1095CUpstreamDetail>();
            foreach (EmployeeACACoverage coverage in coverages)
            {
                Form1095CUpstreamDetail employeeDetail = new Form1095CUpstreamDetail(coverage, UseStateIds, GetOriginal(coverage), OriginalReceiptId);
                employeeDetail.ALEContactPhoneNum = detail.EmployerInformationGrp.ContactPhoneNum;
                employeeDetail.StartMonthNumberCd = CompanyACAUtility.GetPlanStartMonth(YearEnd.Year, GetPlan(coverage));
                if (coverage.ShouldPopulateAge())
                {
                    employeeDetail.AgeNum = coverage.Employee.GetAge(new DateTime(YearEnd.Year, 1, 1)).ToString();
                }

                // The employee and the dependents are listed as covered individuals for the
                // months the employee is enrolled (safe harbor 2C) in a self-insured plan.
                List<string> selfCoverageMonths = Enumerable.Range(1, 12)
                    .Where(m => coverage.GetProperty("SelfInsured" + m).ToBool() && coverage.GetProperty($"Month{m}SafeHarborCode") == "2C")
                    .Select(m => m.ToString("00")).ToList();
                if (selfCoverageMonths.Count > 0)
                {
                    EmployeeACACoverageDependents self = new EmployeeACACoverageDependents { FirstName = coverage.FirstName, LastName = coverage.LastName, BirthDate = coverage.BirthDate, Ssn = coverage.SSN ?? "" };
                    Enumerable.Range(1, 12).ToList().ForEach(m => self.SetProperty("Month" + m, selfCoverageMonths.Contains(m.ToString("00")).ToString()));
                    employeeDetail.AddCoveredIndividual(self, selfCoverageMonths);
                    foreach (EmployeeACACoverageDependents dependent in coverage.Dependents)
                    {
                        dependent.Ssn = dependent.Ssn ?? "";
                        employeeDetail.AddCoveredIndividual(dependent, selfCoverageMonths);
                    }
                    employeeDetail.CoveredIndividualInd = "1";
                }

                detail.Form1095CUpstreamDetail.Add(employeeDetail);
            }

            detail.Form1095CAttachedCnt = detail.Form1095CUpstreamDetail.Count;
            detail.TotalForm1095CALEMemberCnt = detail.Form1095CUpstreamDetail.Count;
            detail.ALEMemberInformationGrp = GetALEMemberInformation(form);
            detail.OtherALEMembersGrp = CAffordableCareActALEMembers.GetMembers(Co)
                .Select(m => new OtherALEMembersGrp { BusinessName = new ACABusinessName(m.Name, ""), EmployerEIN = (m.EIN ?? "").Replace("-", "") })
                .ToList();

            JobLogs.Add(new JobLoggerUtility($"Company {Co}: 1094-C with {detail.Form1095CAttachedCnt} 1095-C", JobLoggerUtility.ProgressLogLevel.Information));
            return detail;
        }

        /// <summary>
        /// The company's 1094-B with a 1095-B per employee, the company as issuer and sponsoring
        /// employer, or null when it has nothing to file.
        /// </summary>
        public Form1094BUpstreamDetail ProduceCompanyBForms()
        {
            CAffordableCareActForm form;
            List<EmployeeACACoverage> coverages;
            if (!LoadCompany(out form, out coverages))
            {
                return null;
            }

            CInfo company = CInfo.GetByPrimaryKey(Co);
            Form1094BUpstreamDetail detail = new Form1094BUpstreamDetail(form);
            detail.SubmissionId = BatchId;
            detail.AddContact(GetContact(company));

            detail.Form1095BUpstreamDetail = new List<Form1095BUpstreamDetail>();
            foreach (EmployeeACACoverage coverage in coverages)
            {
                Form1095BUpstreamDetail employeeDetail = new Form1095BUpstreamDetail(coverage, UseStateIds, GetOriginal(coverage), OriginalReceiptId);
                employeeDetail.SponsoringEmployerInfoGrp = new ACASponsoringEmployerInfoGrp { BusinessName = detail.BusinessName, EIN = detail.EmployerEIN, MailingAddressGrp = detail.MailingAddressGrp };
                employeeDetail.IssuerInfoGrp = new ACAIssuerInfoGrp { BusinessName = detail.BusinessName, EIN = detail.EmployerEIN, ContactPhoneNum = detail.ContactPhoneNum, MailingAddressGrp = detail.MailingAddressGrp };
                foreach (EmployeeACACoverageDependents dependent in coverage.Dependents)
                {
                    dependent.Ssn = dependent.Ssn ?? "";
                    employeeDetail.AddCoveredIndividual(dependent);
                }
                detail.Form1095BUpstreamDetail.Add(employeeDetail);
            }

            detail.Form1095BAttachedCnt = detail.Form1095BUpstreamDetail.Count;
            JobLogs.Add(new JobLoggerUtility($"Company {Co}: 1094-B with {detail.Form1095BAttachedCnt} 1095-B", JobLoggerUtility.ProgressLogLevel.Information));
            return detail;
        }

        /// <summary>
        /// Loads the company's form and coverage records of the year and numbers the records for
        /// this submission; false, with a log line, when there is nothing to file.
        /// </summary>
        private bool LoadCompany(out CAffordableCareActForm form, out List<EmployeeACACoverage> coverages)
        {
            form = CAffordableCareActForm.GetForm(Co, YearEnd, IsCorrection);
            coverages = form.IsNewEntity ? new List<EmployeeACACoverage>() : EmployeeACACoverage.GetCoverageData(Co, string.Empty, YearEnd.Year, null, IsCorrection);
            if (coverages.Count == 0)
            {
                JobLogs.Add(new JobLoggerUtility($"Company {Co}: no ACA {(IsCorrection ? "correction " : "")}data for {YearEnd.Year}, skipped", JobLoggerUtility.ProgressLogLevel.Information));
                return false;
            }

            SetSubmissionData(coverages);
            return true;
        }

        /// <summary>
        /// Numbers the records as the SetCoverage_SubmissionData procedure does: the batch id as
        /// submission id and a record id counting from 1 per distinct employee id; the state's
        /// columns when a state is filed.
        /// </summary>
        private void SetSubmissionData(List<EmployeeACACoverage> coverages)
        {
            int counter = 1;
            foreach (string id in coverages.Select(c => c.Id).Distinct().OrderBy(i => i))
            {
                foreach (EmployeeACACoverage coverage in coverages.Where(c => c.Id == id))
                {
                    coverage.SetProperty(UseStateIds ? "StateSubmissionID" : "SubmissionID", BatchId.ToString());
                    coverage.SetProperty(UseStateIds ? "StateRecordID" : "RecordID", counter.ToString());
                    coverage.Save();
                }
                counter++;
            }
        }

        /// <summary>
        /// The original record that a correction corrects, null otherwise.
        /// </summary>
        private EmployeeACACoverage GetOriginal(EmployeeACACoverage coverage)
        {
            return IsCorrection ? EmployeeACACoverage.GetCoverageData(Co, coverage.Id, YearEnd.Year, null, false).FirstOrDefault() : null;
        }

        /// <summary>
        /// The company's first contact for ACA, else its primary contact.
        /// </summary>
        private CompanyContacts GetContact(CInfo company)
        {
            return CompanyContacts.GetContactsWithAttribute(Co, "ACA").FirstOrDefault() ?? CompanyContacts.GetPrimaryContact(company);
        }

        /// <summary>
        /// The plan of the employee's minimum coverage code in the year, null when none.
        /// </summary>
        private CInsPlan GetPlan(EmployeeACACoverage coverage)
        {
            string code = EmployeeACAAffordability.GetList(Co, coverage.Id, YearEnd.Year, 0).Select(a => a.MinCoverageCode).FirstOrDefault(c => !string.IsNullOrEmpty(c));
            return code == null ? null : CInsPlan.GetInsurancePlans(Co).FirstOrDefault(p => p.Icode.EqualsIgnoreCase(code));
        }

        /// <summary>
        /// Part III of the 1094-C from the affordability rows, as the printed form counts them:
        /// per month whether minimum essential coverage was offered, the full-time and total
        /// employee counts and the aggregated group; one yearly group when all months agree.
        /// </summary>
        private ALEMemberInformationGrp GetALEMemberInformation(CAffordableCareActForm form)
        {
            List<CInsPlan> plans = CInsPlan.GetInsurancePlans(Co, YearEnd.ToShortDateString());
            List<EmployeeACAAffordability> affordability = EmployeeACAAffordability.GetList(Co, "", YearEnd.Year, 0).Where(a => !a.Exclude.ToBool()).ToList();
            List<ACAALEMonthlyInfoGroup> months = new List<ACAALEMonthlyInfoGroup>();
            for (int month = 1; month <= 12; month++)
            {
                List<EmployeeACAAffordability> rows = affordability.Where(a => a.Month == month.ToString() && a.PayPeriods.ToInt() > 0).ToList();
                months.Add(new ACAALEMonthlyInfoGroup
                {
                    MinEssentialCvrOffrCd = CompanyACAUtility.GetOfferedMinEssentialCoverage(YearEnd.Year, month, plans) ? "1" : "2",
                    ALEMemberFTECnt = rows.Count(a => a.IsFTE.ToBool()).ToString(),
                    TotalEmployeeCnt = rows.Count.ToString(),
                    AggregatedGroupInd = form.AggregateGroup.ToBool() ? "1" : "0"
                });
            }

            ALEMemberInformationGrp info = new ALEMemberInformationGrp();
            if (months.All(m => m.MinEssentialCvrOffrCd == months[0].MinEssentialCvrOffrCd && m.ALEMemberFTECnt == months[0].ALEMemberFTECnt && m.TotalEmployeeCnt == months[0].TotalEmployeeCnt))
            {
                info.YearlyALEMemberDetail = months[0].As<YearlyALEMemberDetail>();
                return info;
            }

            info.JanALEMonthlyInfoGrp = months[0].As<JanALEMonthlyInfoGrp>();
            info.FebALEMonthlyInfoGrp = months[1].As<FebALEMonthlyInfoGrp>();
            info.MarALEMonthlyInfoGrp = months[2].As<MarALEMonthlyInfoGrp>();
            info.AprALEMonthlyInfoGrp = months[3].As<AprALEMonthlyInfoGrp>();
            info.MayALEMonthlyInfoGrp = months[4].As<MayALEMonthlyInfoGrp>();
            info.JunALEMonthlyInfoGrp = months[5].As<JunALEMonthlyInfoGrp>();
            info.JulALEMonthlyInfoGrp = months[6].As<JulALEMonthlyInfoGrp>();
            info.AugALEMonthlyInfoGrp = months[7].As<AugALEMonthlyInfoGrp>();
            info.SepALEMonthlyInfoGrp = months[8].As<SepALEMonthlyInfoGrp>();
            info.OctALEMonthlyInfoGrp = months[9].As<OctALEMonthlyInfoGrp>();
            info.NovALEMonthlyInfoGrp = months[10].As<NovALEMonthlyInfoGrp>();
            info.DecALEMonthlyInfoGrp = months[11].As<DecALEMonthlyInfoGrp>();
            return info;
        }
    }
}
