/*
 * Registers update 40, which sets props to 'CheckDate=' on the PrecalcAccruals.Net row. With no
 * such row, the UPDATE changes zero rows.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00040 : DbVerBase
    {
        public DbVer00040() {
            _dbVersion = 40;
            _sql = @"
                UPDATE SJobClass
                SET props = 'CheckDate='
                WHERE jobClass = 'PrecalcAccruals.Net'
            ";
        }
    }
}
