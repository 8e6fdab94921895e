namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A tag of a tax form. The ACA form helper imports its static members; it calls none yet.
    /// </summary>
    public class STaxFormTag : RPEntityBase
    {
    }
}
