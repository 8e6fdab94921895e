/*
 * Registers update 36, which adds RevertedTimestamp and IsReverted to EEmployeeEligibilityLog and
 * registers the 'RevertAccruals.Net' job class with allowResubmit 1. Each step checks first, so a
 * rerun changes nothing.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00036 : DbVerBase
    {
        public DbVer00036() {
            _dbVersion = 36;
            // IsReverted is NOT NULL, so its DEFAULT 0 is what lets the column be added to a table
            // that already has rows; those rows receive 0.
            _sql = @"
                IF COL_LENGTH('dbo.EEmployeeEligibilityLog', 'RevertedTimestamp') IS NULL
                BEGIN
                    ALTER TABLE dbo.EEmployeeEligibilityLog
                    ADD RevertedTimestamp datetime null
                END

                IF COL_LENGTH('dbo.EEmployeeEligibilityLog', 'IsReverted') IS NULL
                BEGIN
                    ALTER TABLE dbo.EEmployeeEligibilityLog
                    ADD IsReverted bit NOT NULL
                    CONSTRAINT DF_EEmployeeEligibilityLog_IsReverted DEFAULT 0
                END

                IF NOT EXISTS(SELECT * FROM SJobClass WHERE jobClass = 'RevertAccruals.Net')
                BEGIN
                    INSERT INTO SJobClass(jobClass, description, jobDescriptionFormat, allowResubmit)
                    VALUES ('RevertAccruals.Net', 'Revert accrual changes made by the system since the specified process', '%Process%', 1)
                END
            ";
        }
    }
}
