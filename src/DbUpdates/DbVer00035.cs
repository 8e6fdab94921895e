/*
 * Registers update 35, which makes Guidfield the nonclustered primary key of
 * EEmployeeEligibilityLog unless a constraint with that name already exists. The ADD fails if
 * Guidfield holds nulls or duplicate values.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00035 : DbVerBase
    {
        public DbVer00035() {
            _dbVersion = 35;
            _sql = @"
                IF OBJECT_ID('PK_EEmployeeEligibilityLog_Guidfield', 'PK') IS NULL
                BEGIN
                    ALTER TABLE EEmployeeEligibilityLog
                    ADD CONSTRAINT PK_EEmployeeEligibilityLog_Guidfield PRIMARY KEY NONCLUSTERED (Guidfield);
                END
            ";
        }
    }
}
