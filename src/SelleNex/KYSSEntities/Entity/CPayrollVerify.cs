using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One payroll verification test of a company: its SQL, whether rows mean a hold
    /// (PayrollHoldIndicator "1") or a problem ("0"), how a problem is reported (ReportingLevel
    /// Error or Warning), and the message templates whose [column] tokens take each row's values.
    /// Required tests run for a company that has no active post-process tests of its own.
    /// </summary>
    public class CPayrollVerify : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }
        public string TestId { get; set; }
        public string Description { get; set; }
        public string Sql { get; set; }
        public string Active { get; set; }
        public string IsPostProcessing { get; set; }
        public string Required { get; set; }
        public string PayrollHoldIndicator { get; set; }
        public string ReportingLevel { get; set; }
        public string LogMessageSuccess { get; set; }
        public string LogMessageFailure { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The company's tests (only the one with the test id, when given), pre-process and/or
        /// post-process as asked, only the active ones when activeOnly is set.
        /// </summary>
        public static List<CPayrollVerify> GetCompanyPayrollVerifications(string co, string testId, bool preProcessing, bool postProcessing, bool activeOnly)
        {
            var parameters = new Hashtable { { "co", co }, { "testId", testId ?? "" }, { "pre", preProcessing }, { "post", postProcessing }, { "activeOnly", activeOnly } };
            return GetList<CPayrollVerify>(@"Co = @co COLLATE NOCASE AND (@testId = '' OR TestId = @testId COLLATE NOCASE)
                AND ((@pre AND IFNULL(IsPostProcessing, 0) = 0) OR (@post AND IsPostProcessing = 1))
                AND (NOT @activeOnly OR Active = 1)", parameters);
        }

        /// <summary>
        /// The active required post-process tests: the company's own and those of no company.
        /// </summary>
        public static List<CPayrollVerify> GetRequriedPostProcessTests(string co)
        {
            return GetList<CPayrollVerify>("(Co = @co COLLATE NOCASE OR IFNULL(Co, '') = '') AND Required = 1 AND IsPostProcessing = 1 AND Active = 1", new Hashtable { { "co", co } });
        }

        #endregion Methods
    }
}
