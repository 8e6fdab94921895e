namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A physical report: the layout a report runs, of one report type.
    /// </summary>
    public class RPhysicalReport : RPEntityBase
    {
        public string PhysicalReportID { get; set; }
        public string ReportTypeID { get; set; }
        public string Label { get; set; }

        public static RPhysicalReport GetByIdentityField(string physicalReportId)
        {
            return GetByColumn<RPhysicalReport>(nameof(PhysicalReportID), physicalReportId);
        }

        public static RPhysicalReport GetByLabel(string label)
        {
            return GetByColumn<RPhysicalReport>(nameof(Label), label);
        }
    }
}
