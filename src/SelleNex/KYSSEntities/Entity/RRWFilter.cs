/*
 * Holds one filter of a report writer definition and lists a definition's filters by
 * ReportWriterID, which is passed as a named parameter and matched case-insensitively through
 * COLLATE NOCASE.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A filter of a report writer definition.
    /// </summary>
    public class RRWFilter : RPEntityBase
    {
        public string ReportWriterID { get; set; }
        public string ReportWriterFilterID { get; set; }
        public string LastChangeUser { get; set; }

        public static List<RRWFilter> GetList(string reportWriterId)
        {
            return GetList<RRWFilter>("ReportWriterID = @id COLLATE NOCASE", new Hashtable { { "id", reportWriterId } });
        }
    }
}
