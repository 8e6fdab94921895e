using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.JobProcessors.JobHelpers
{
    /// <summary>
    /// The values of a company's tax task form, page by page. The company's own values go on every
    /// page; the employees' lines fill the listing fields MaxEmps at a time, on the first page by
    /// FormDefinition's MaxEmps and on the later ones by NextFormDefinition's (the continuation
    /// sheet) when there is one. Special wage lines, when the form has no wage listing, fill the
    /// pages after the first.
    /// </summary>
    public class QtrTaskDataUtility
    {
        #region Properties

        public STaxFormDef FormDefinition { get; set; }
        public STaxFormDef NextFormDefinition { get; set; }
        public STaxTaskSched ScheduleObj { get; set; }
        public DateTime PeriodBegin { get; set; }
        public DateTime PeriodEnd { get; set; }
        public bool IsAgencyCopy { get; set; }
        public CInfo Company { get; set; }
        public List<STaxFormField> FormFields { get; set; }
        public List<STaxFormField> NextFormFields { get; set; }
        public List<JobLoggerUtility> Results { get; set; } = new List<JobLoggerUtility>();

        /// <summary>
        /// The form lists employees and has lines to list.
        /// </summary>
        public bool IsWageListing { get; private set; }
        public bool IsMultiPage { get; private set; }
        public int TotalPages { get; private set; }

        /// <summary>
        /// A form that neither lists employees nor runs over pages has one page.
        /// </summary>
        public bool ForceSinglePage { get; private set; }
        public List<TaxFormSpecialWageListData> SpecialWageListData { get; private set; } = new List<TaxFormSpecialWageListData>();

        private TaxFormWageList WageList { get; set; }
        private List<CompanyTaxFormData> EmployeeData { get; set; }

        /// <summary>
        /// How many lines the first page and each later one hold, fixed before the pages switch
        /// FormDefinition to the continuation sheet.
        /// </summary>
        private int FirstPageLines { get; set; }
        private int LaterPageLines { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Loads the employees' values of the period and counts the pages of the wage listing.
        /// </summary>
        public void InitializeData()
        {
            EmployeeData = CompanyTaxFormData.GetEmployeeData(Company.Co, ScheduleObj.TaskCode, PeriodEnd);
            WageList = new TaxFormWageList { TaxTable = EmployeeData.Where(d => !d.SpecialWage.ToBool()).ToList() };
            WageList.WageListData = Lines<TaxFormWageListData>(WageList.TaxTable);
            foreach (var row in WageList.TaxTable.Where(r => decimal.TryParse(r.FieldValue, NumberStyles.Number, CultureInfo.InvariantCulture, out _)))
            {
                WageList.Totals.TryGetValue(row.FieldCode, out var total);
                WageList.Totals[row.FieldCode] = total + decimal.Parse(row.FieldValue, NumberStyles.Number, CultureInfo.InvariantCulture);
            }
            IsMultiPage = FormDefinition.MultiPage.ToBool();
            IsWageListing = FormDefinition.MaxEmps.ToInt() > 0 && WageList.WageListData.Count > 0;
            ForceSinglePage = FormDefinition.MaxEmps.ToInt() == 0 && !IsMultiPage;
            FirstPageLines = IsWageListing ? FormDefinition.MaxEmps.ToInt() : 0;
            LaterPageLines = (IsWageListing && NextFormDefinition != null ? NextFormDefinition : FormDefinition).MaxEmps.ToInt();
            TotalPages = 1;
            while (IsWageListing && LinesBefore(TotalPages + 1) < WageList.WageListData.Count)
            {
                TotalPages++;
            }
            Results.Add(new JobLoggerUtility($"{WageList.WageListData.Count} employees listed on {TotalPages} page(s).", JobLoggerUtility.ProgressLogLevel.Debug));
        }

        public TaxFormWageList GetWageList()
        {
            return WageList;
        }

        /// <summary>
        /// Takes the special wage lines of the period; true when there are any.
        /// </summary>
        public bool GetSpecialWageListData()
        {
            SpecialWageListData = Lines<TaxFormSpecialWageListData>(EmployeeData.Where(d => d.SpecialWage.ToBool()));
            return SpecialWageListData.Count > 0;
        }

        /// <summary>
        /// The values that go on the page, each with the fields of FormFields it fills: the
        /// company's values (the rows of data without an employee) and the lines of the page, whose
        /// fields are numbered 1, 2, ... down the page.
        /// </summary>
        public List<CompanyTaxFormData> GetData(List<CompanyTaxFormData> data, int currentPage, int totalPages, bool isSinglePage)
        {
            var output = new List<CompanyTaxFormData>();
            foreach (var row in data.Where(d => string.IsNullOrEmpty(d.Employee)))
            {
                row.FormFieldPlacements.AddRange(FormFields.Where(f => f.FieldCode.EqualsIgnoreCase(row.FieldCode)));
                output.Add(row);
            }
            var lines = IsWageListing ? WageList.WageListData : SpecialWageListData.Cast<TaxFormWageListData>().ToList();
            var pageLines = lines.Skip(LinesBefore(currentPage)).Take(LinesBefore(currentPage + 1) - LinesBefore(currentPage)).ToList();
            for (var i = 0; i < pageLines.Count; i++)
            {
                foreach (var row in pageLines[i].Rows)
                {
                    row.FormFieldPlacements = FormFields.Where(f => f.FieldCode.EqualsIgnoreCase(row.FieldCode))
                        .Select(f => new STaxFormField { FormCode = f.FormCode, FieldCode = f.FieldCode, FormatMask = f.FormatMask, FormFieldName = string.Format(f.FormFieldName, i + 1) }).ToList();
                    output.Add(row);
                }
            }
            return output;
        }

        /// <summary>
        /// How many lines the pages before the given one hold. Special wage lines start on the
        /// second page.
        /// </summary>
        private int LinesBefore(int page)
        {
            return page <= 1 ? 0 : FirstPageLines + (page - 2) * LaterPageLines;
        }

        private static List<T> Lines<T>(IEnumerable<CompanyTaxFormData> rows) where T : TaxFormWageListData, new()
        {
            return rows.GroupBy(r => r.Employee).Select(g => new T { Employee = g.Key, Rows = g.ToList() }).ToList();
        }

        #endregion Methods
    }
}
