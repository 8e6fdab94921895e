namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One detail row of a data exchange record.
    /// </summary>
    public class DataExchangeRecordDetail
    {
    }
}
