/*
 * Registers update 38, which rewrites the description format and props of the RevertAccruals.Net
 * and RecalcAccruals.Net rows created by updates 36 and 37. It also appends %ItemCode% and
 * %EmployeeId% to the CompanyEligibility.Net format. Each UPDATE runs only when its row exists.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00038 : DbVerBase
    {
        public DbVer00038() {
            _dbVersion = 38;
            // props holds names joined by '&', each followed by '=' with no value.
            // RevertAccruals.Net gets five names, and two of them, Recalc and IgnoreTransfers, do
            // not appear in its format.
            _sql = @"
                IF EXISTS(SELECT 0 FROM SJobClass WHERE jobClass = 'RevertAccruals.Net')
                BEGIN
                    UPDATE SJobClass
                    SET jobDescriptionFormat = '%RevertToProcess% %EmployeeId% %Bcode%', props = 'RevertToProcess=&Recalc=&EmployeeId=&Bcode=&IgnoreTransfers='
                    WHERE jobClass = 'RevertAccruals.Net'
                END

                IF EXISTS(SELECT 0 FROM SJobClass WHERE jobClass = 'RecalcAccruals.Net')
                BEGIN
                    UPDATE SJobClass
                    SET jobDescriptionFormat = '%RecalcFromProcess% %EmployeeId% %Bcode%', props = 'RecalcFromProcess=&EmployeeId=&Bcode='
                    WHERE jobClass = 'RecalcAccruals.Net'
                END

                IF EXISTS(SELECT 0 FROM SJobClass WHERE jobClass = 'CompanyEligibility.Net')
                BEGIN
                    UPDATE SJobClass
                    SET jobDescriptionFormat = '%CheckDate% %Process% %ItemCode% %EmployeeId%'
                    WHERE jobClass = 'CompanyEligibility.Net'
                END
            ";
        }
    }
}
