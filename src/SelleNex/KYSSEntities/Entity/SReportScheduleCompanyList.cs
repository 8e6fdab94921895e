namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company that a report schedule runs for.
    /// </summary>
    public class SReportScheduleCompanyList : RPEntityBase
    {
        public string Schedule { get; set; }
        public string Co { get; set; }
    }
}
