namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's tax form history.
    /// </summary>
    public class CTaxForm : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(CTaxForm);
        }
    }
}
