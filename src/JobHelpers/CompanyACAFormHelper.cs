/*
 * Gathers into one object everything needed to produce a company's ACA tax forms for one year-end,
 * including its settings, form record, contacts, preparer, employee and dependent coverage, form
 * definitions and file directories. The constructor does all the loading. Order matters: the
 * company record loads first, because its Co value keys nearly every later lookup, and the form
 * record must exist before its FormCode selects the form definitions. The output flags are not set
 * here, so they stay false until the caller sets them.
 */
using System;
using System.Collections.Generic;
using System.Transactions;
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.JobProcessors.JobHelpers
{    
    public partial class CompanyACAFormHelper
    {
        public CompanyACAFormHelper(string company, DateTime yearEnd, string preparerCode, bool isCorrection, bool isPublishing)
        {
            // Starts as an empty preparer so Preparer is never null when no preparer code is
            // given.
            this.Preparer = new STaxPrepInfo();
            this.YearEnd = yearEnd;
            // Loaded before everything else, since this.Company.Co is passed to the lookups that
            // follow.
            this.Company = CInfo.GetByPrimaryKey(company);
            this.AcaInfo = CAffordableCareAct.GetByPrimaryKey(this.Company.Co);
            // isCorrection is passed both here and to the coverage query, so the form record and
            // the coverage data reflect the same correction state.
            this.Form = CAffordableCareActForm.GetForm(this.Company.Co, yearEnd, isCorrection);
            this.AleMembers = CAffordableCareActALEMembers.GetMembers(this.Company.Co);
            this.CompanySettings = CompanyTaxFormSettings.GetByPrimaryKey(this.Company.Co, CompanyTaxFormSettings.TaxForm_ACA);
            this.IsPublishing = isPublishing;
            this.Contacts = CompanyContacts.GetContactsWithAttribute(this.Company.Co, "ACA");
            // When no contact has the "ACA" attribute, whether the result is null or empty, the
            // list falls back to holding only the company's primary contact.
            if (this.Contacts == null || this.Contacts.Count == 0)
            {
                this.Contacts = new List<CompanyContacts>();
                this.Contacts.Add(CompanyContacts.GetPrimaryContact(this.Company));
            }  

            if (!string.IsNullOrEmpty(preparerCode))
            {
                this.Preparer = STaxPrepInfo.GetTaxPreparer(preparerCode);
            }
                      

            this.EmployeeCoverage = EmployeeACACoverage.GetCoverageData(this.Company.Co, string.Empty, this.YearEnd.Year, this.CompanySettings, isCorrection);
            this.DependentCoverage = EmployeeACACoverageDependents.GetCoveredDependentsByYear(this.Company.Co, string.Empty, this.YearEnd.Year);
            // The two calls differ only in their final flag and are kept separately as
            // company-level and employee-level definitions.
            this.CompanyTaxForms = STaxFormDef.GetAcaForms(this.Form.FormCode, YearEnd, false);
            this.EmployeeTaxForms = STaxFormDef.GetAcaForms(this.Form.FormCode, YearEnd, true);

            this.EmployeeAffordability = EmployeeACAAffordability.GetList(this.Company.Co, "", YearEnd.Year, 0);
            // The year-end is passed as a short date string, whose format follows the current
            // culture.
            this.InsurancePlans = CInsPlan.GetInsurancePlans(this.Company.Co, YearEnd.ToShortDateString());
            this.Elections = EmployeeKioskElectionSettings.GetList(this.Company.Co);
            this.TaxFormDirectory = SPath.GetByPrimaryKey("TaxForms");
            this.TempDirectory = SPath.GetByPrimaryKey("Temp");
            this.DocumentsPortalDirectory = SPath.GetByPrimaryKey("ReportsPortal");

            // Depends on Form being loaded above; a form code ending in "C" takes the first
            // branch.
            if (this.Form.FormCode.EndsWith("C"))
            {
                foreach (EmployeeACACoverage ec in this.EmployeeCoverage)
                {

                }
            }
            else
            {
                // In this branch All12MonthsCoverage becomes an empty list rather than staying
                // null.
                this.All12MonthsCoverage = new List<EmployeeACACoverage>();    
            }
            

            
        }

        #region Public Properties

        public STaxPrepInfo Preparer { get; set; }

        public DateTime YearEnd { get; set; }
        public CInfo Company { get; set; }
        public CAffordableCareAct AcaInfo { get; set; }
        public List<CompanyContacts> Contacts { get; set; }
        public CAffordableCareActForm Form { get; set; }
        public List<CAffordableCareActALEMembers> AleMembers { get; set; }
        public List<CInsPlan> InsurancePlans { get; set; }
        public CompanyTaxFormSettings CompanySettings { get; set; }

        public List<EmployeeACAAffordability> EmployeeAffordability { get; set; }
        public List<EmployeeACACoverage> EmployeeCoverage { get; set; }
        public List<EmployeeACACoverage> All12MonthsCoverage { get; set; }
        public List<EmployeeACACoverageDependents> DependentCoverage { get; set; }
        public List<EmployeeKioskElectionSettings> Elections { get; set; }
        public List<STaxFormDef> CompanyTaxForms { get; set; }
        public List<STaxFormDef> EmployeeTaxForms { get; set; }
 
        public SPath TempDirectory { get; set; }
        public SPath TaxFormDirectory { get; set; }
        public SPath DocumentsPortalDirectory { get; set; }

        /// <summary>
        /// These output flags are not assigned by the constructor.
        /// </summary>
        public bool DocumentsPortal { get; set; }
        public bool EmployeeDocumentsPortal { get; set; }

        public bool IsPressureSealed { get; set; }

        public bool IsPublishing { get; set; }

        public bool IsPrinting { get; set; }

        public bool MaskSSN { get; set; }

        #endregion




    }
}
