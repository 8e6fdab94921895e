/*
 * Holds one field of a report writer definition and lists a definition's fields by ReportWriterID,
 * which is passed as a named parameter and matched case-insensitively through COLLATE NOCASE.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A field of a report writer definition.
    /// </summary>
    public class RRWField : RPEntityBase
    {
        public string ReportWriterID { get; set; }
        public string ReportWriterFieldID { get; set; }
        public string LastChangeUser { get; set; }

        public static List<RRWField> GetList(string reportWriterId)
        {
            return GetList<RRWField>("ReportWriterID = @id COLLATE NOCASE", new Hashtable { { "id", reportWriterId } });
        }
    }
}
