/*
 * Types M3EntityBase over SBankAccountDetail, with an enum naming the AccountId column.
 */
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's SBankAccountDetail rows.
    /// </summary>
    public class M3_SBankAccountDetail : M3EntityBase<M3_SBankAccountDetail, SBankAccountDetail>
    {
        public enum DBFieldName
        {
            AccountId
        }
    }
}
