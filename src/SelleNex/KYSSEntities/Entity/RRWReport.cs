/*
 * Maps a report writer definition row, with its ReportWriterID and last change user, and fetches
 * one row by ReportWriterID.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The report writer definition of a report node.
    /// </summary>
    public class RRWReport : RPEntityBase
    {
        public string ReportWriterID { get; set; }
        public string LastChangeUser { get; set; }

        public static string GetEntityName()
        {
            return nameof(RRWReport);
        }

        /// <summary>
        /// Matches the ReportWriterID column through the base class's GetByColumn.
        /// </summary>
        public static RRWReport GetByIdentityField(string reportWriterId)
        {
            return GetByColumn<RRWReport>(nameof(ReportWriterID), reportWriterId);
        }
    }
}
