namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's ACA measurement setup: the months of the initial measurement and
    /// administrative periods.
    /// </summary>
    public class CAffordableCareActSetup : RPEntityBase
    {
        public string Co { get; set; }
        public string InitialMeasurementPeriodMonths { get; set; }
        public string InitialAdminPeriodMonths { get; set; }

        public static CAffordableCareActSetup GetByCo(string co)
        {
            return GetByColumn<CAffordableCareActSetup>(nameof(Co), co);
        }
    }
}
