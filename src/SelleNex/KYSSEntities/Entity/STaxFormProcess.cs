namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A tax form processing setting.
    /// </summary>
    public class STaxFormProcess : RPEntityBase
    {
    }
}
