namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A kind of physical report; Label "MRW" is the report writer's.
    /// </summary>
    public class RReportType : RPEntityBase
    {
        public string ReportTypeID { get; set; }
        public string Label { get; set; }

        public static RReportType GetByIdentityField(string reportTypeId)
        {
            return GetByColumn<RReportType>(nameof(ReportTypeID), reportTypeId);
        }
    }
}
