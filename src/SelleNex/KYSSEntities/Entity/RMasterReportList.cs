using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The master list of reports: which ReadyPay report (ReportId, of ReportType HCR, CRW, …)
    /// stands for an M3 report (M3ReportId).
    /// </summary>
    public class RMasterReportList : RPEntityBase
    {
        public string ReportId { get; set; }
        public string ReportType { get; set; }
        public string M3ReportId { get; set; }

        public static List<RMasterReportList> GetByM3ReportId(string m3ReportId)
        {
            return GetList<RMasterReportList>("M3ReportId = @id COLLATE NOCASE", new Hashtable { { "id", m3ReportId } });
        }
    }
}
