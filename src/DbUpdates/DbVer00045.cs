/*
 * Registers update 45, which adds the 2021 FormCode '21B1095CCONT2' as an employee form under base
 * '1094-C', joining the eight 2021 rows from update 44. The guard makes the script do nothing if
 * that row already exists.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00045 : DbVerBase
    {
        public DbVer00045() {
            _dbVersion = 45;
            _sql = @"
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '21B1095CCONT2')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','21B1095CCONT2','01/01/2021','12/31/2021',1)
                GO -- Script Break
            ";
        }
    }
}
