namespace SelleNex.JobProcessors.JobHelpers
{
    /// <summary>
    /// One employee's line of special wages, listed apart from the wage listing.
    /// </summary>
    public class TaxFormSpecialWageListData : TaxFormWageListData
    {
    }
}
