/*
 * Registers database update 31, a T-SQL script that adds eight 2018 rows to
 * SAffordableCareActFormOptionDetails. Each INSERT sits under an IF NOT EXISTS on its FormCode, so
 * a second run skips rows already present and adds only the missing ones.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00031 : DbVerBase
    {
        public DbVer00031() {
            // The version number paired with the script below. Every row the script inserts
            // carries the range 01/01/2018 to 12/31/2018, and every FormCode begins with the
            // matching digits 18.
            _dbVersion = 31;
            // Three rows use BaseFormCode '1094-B' and five use '1094-C'. Codes containing 1094
            // get IsEmployeeForm 0, and codes containing 1095 get 1. The guard checks only
            // FormCode, so an existing row with that code keeps its other columns as they are. The
            // date strings are month/day/year and are converted under the session's date format.
            // The trailing GO is a batch separator recognised by SQL Server client tools, not a
            // T-SQL statement.
            _sql = @"
           IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '18B1094B') 
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','18B1094B','01/01/2018','12/31/2018',0)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '18B1095B')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','18B1095B','01/01/2018','12/31/2018',1)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '18B1095BCONT')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','18B1095BCONT','01/01/2018','12/31/2018',1)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '18B1094C1')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','18B1094C1','01/01/2018','12/31/2018',0)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '18B1094C2')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','18B1094C2','01/01/2018','12/31/2018',0)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '18B1094C3')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','18B1094C3','01/01/2018','12/31/2018',0)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '18B1095C')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','18B1095C','01/01/2018','12/31/2018',1)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '18B1095CCONT')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','18B1095CCONT','01/01/2018','12/31/2018',1)
            GO -- Script Break
   
           
            ";
        }
    }
}
