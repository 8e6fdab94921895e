/*
 * Stores one result row of a calendar verification: the item text, its result and a linked guid.
 * Rows are fetched by the pair of calendar id and verification id, and new rows come from the
 * base's generic factory.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One row that a verification test found for a calendar entry, with its message.
    /// </summary>
    public class CCalendarVerifyDetail : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }
        public string CalendarId { get; set; }
        public string VerificationId { get; set; }
        public string ItemText { get; set; }
        public string Result { get; set; }
        public string LinkGuid { get; set; }

        #endregion Properties

        #region Methods

        public static List<CCalendarVerifyDetail> GetVerificationDetails(string calendarId, string verificationId)
        {
            // Both ids are compared case-insensitively, and a row is returned only when it matches
            // both of them.
            return GetList<CCalendarVerifyDetail>("CalendarId = @calendarId COLLATE NOCASE AND VerificationId = @verificationId COLLATE NOCASE", new Hashtable { { "calendarId", calendarId }, { "verificationId", verificationId } });
        }

        public static CCalendarVerifyDetail CreateEntity(bool setDefaults)
        {
            // Hands setDefaults unchanged to the base's generic CreateEntity for this type.
            return CreateEntity<CCalendarVerifyDetail>(setDefaults);
        }

        #endregion Methods
    }
}
