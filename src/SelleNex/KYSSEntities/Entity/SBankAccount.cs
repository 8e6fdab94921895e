namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A service bureau bank account used by a company.
    /// </summary>
    public class SBankAccount : RPEntityBase
    {
        public enum DBFieldName
        {
            AccountId,
            Description
        }
    }
}
