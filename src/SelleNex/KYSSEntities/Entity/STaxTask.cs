namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A tax filing task (a quarterly return, a year-end form, ...), by its code.
    /// </summary>
    public class STaxTask : RPEntityBase
    {
        public string TaskCode { get; set; }
    }
}
