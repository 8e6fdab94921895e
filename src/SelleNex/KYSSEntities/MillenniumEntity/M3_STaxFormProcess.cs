/*
 * Types M3EntityBase over STaxFormProcess, with an enum naming the Co and PayGroup columns.
 */
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's STaxFormProcess rows.
    /// </summary>
    public class M3_STaxFormProcess : M3EntityBase<M3_STaxFormProcess, STaxFormProcess>
    {
        public enum DBFieldName
        {
            Co,
            PayGroup
        }
    }
}
