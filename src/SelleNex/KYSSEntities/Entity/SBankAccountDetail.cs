namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A bank account detail.
    /// </summary>
    public class SBankAccountDetail : RPEntityBase
    {
    }
}
