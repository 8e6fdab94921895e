using System.Collections;
using System.Linq;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The result of one verification test for one calendar entry, to be approved by a user.
    /// </summary>
    public class CCalendarVerify : RPEntityBase
    {
        /// <summary>
        /// The results a test gives (Result columns).
        /// </summary>
        public static class PayrollVerificationResult
        {
            public const string Pass = "Pass";
            public const string Fail = "Fail";
            public const string Warning = "Warning";
        }

        /// <summary>
        /// How a test that does not pass is reported (CPayrollVerify.ReportingLevel).
        /// </summary>
        public static class ReportingLevelResult
        {
            public const string Error = "Error";
            public const string Warning = "Warning";
        }

        #region Properties

        public string Co { get; set; }
        public string CalendarId { get; set; }
        public string VerificationId { get; set; }
        public string Result { get; set; }
        public string Approved { get; set; }
        public string ApprovedUser { get; set; }
        public string IsPostProcessing { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The test's row for the calendar entry; when there is none, null if nullIfNotFound is
        /// set, else a new entity.
        /// </summary>
        public static CCalendarVerify GetByCalendarIdAndVerificationId(string calendarId, string verificationId, bool nullIfNotFound)
        {
            var row = GetList<CCalendarVerify>("CalendarId = @calendarId COLLATE NOCASE AND VerificationId = @verificationId COLLATE NOCASE", new Hashtable { { "calendarId", calendarId }, { "verificationId", verificationId } }).FirstOrDefault();
            return row ?? (nullIfNotFound ? null : new CCalendarVerify());
        }

        public static CCalendarVerify CreateEntity(bool setDefaults)
        {
            return CreateEntity<CCalendarVerify>(setDefaults);
        }

        #endregion Methods
    }
}
