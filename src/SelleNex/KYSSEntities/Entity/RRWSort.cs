/*
 * Maps the sort rows of a report writer definition and lists those that belong to one
 * ReportWriterID.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A sort of a report writer definition.
    /// </summary>
    public class RRWSort : RPEntityBase
    {
        public string ReportWriterID { get; set; }
        public string ReportWriterSortID { get; set; }
        public string LastChangeUser { get; set; }

        public static List<RRWSort> GetList(string reportWriterId)
        {
            // The id is bound as the @id parameter, and COLLATE NOCASE lets 'rw1' match rows
            // stored as 'RW1'.
            return GetList<RRWSort>("ReportWriterID = @id COLLATE NOCASE", new Hashtable { { "id", reportWriterId } });
        }
    }
}
