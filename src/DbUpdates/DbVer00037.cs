/*
 * Registers update 37, which adds the 'RecalcAccruals.Net' job class if it is missing. When
 * 'CompanyEligibility.Net' exists, it also changes that class's description format to '%CheckDate%
 * %Process%'.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00037 : DbVerBase
    {
        public DbVer00037() {
            _dbVersion = 37;
            // Unlike the insert in update 36, this one does not set allowResubmit.
            _sql = @"
                IF NOT EXISTS(SELECT 0 FROM SJobClass WHERE jobClass = 'RecalcAccruals.Net')
                BEGIN
                    INSERT INTO SJobClass(jobClass, description, jobDescriptionFormat)
                    VALUES ('RecalcAccruals.Net', 'Recalculate accruals after the specified process', '%Process%')
                END

                IF EXISTS(SELECT 0 FROM SJobClass WHERE jobClass = 'CompanyEligibility.Net')
                BEGIN
                    UPDATE SJobClass
                    SET jobDescriptionFormat = '%CheckDate% %Process%'
                    WHERE jobClass = 'CompanyEligibility.Net'
                END
            ";
        }
    }
}
