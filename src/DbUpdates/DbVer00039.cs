/*
 * Registers update 39, which adds the 'PrecalcAccruals.Net' job class with format '%CheckDate%'
 * when no row of that name exists. It leaves props unset; update 40 fills it in.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00039 : DbVerBase
    {
        public DbVer00039() {
            _dbVersion = 39;
            _sql = @"
                IF NOT EXISTS(SELECT 0 FROM SJobClass WHERE jobClass = 'PrecalcAccruals.Net')
                BEGIN
                    INSERT INTO SJobClass(jobClass, description, jobDescriptionFormat)
                    VALUES ('PrecalcAccruals.Net', 'Precalculate accruals for the specified process', '%CheckDate%')
                END
            ";
        }
    }
}
