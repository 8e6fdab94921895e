/*
 * Registers update 33, which deletes the 'PayrollFileIntegration.Net' row from SJobClass. A rerun
 * deletes nothing further.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00033 : DbVerBase
    {
        public DbVer00033() {
            _dbVersion = 33;
            _sql = @"
    
	            DELETE FROM SJobClass WHERE jobClass = 'PayrollFileIntegration.Net' 
            ";
        }
    }
}
