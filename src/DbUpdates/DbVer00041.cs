/*
 * Registers update 41, which inserts the 2019 set of eight SAffordableCareActFormOptionDetails
 * rows. The rows use the same form codes and flags as update 31, each prefixed with 19. A per-row
 * IF NOT EXISTS on FormCode makes the script safe to repeat without creating duplicates.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00041 : DbVerBase
    {
        public DbVer00041() {
            // Pairs version 41 with the script below. It runs after update 31, which holds the
            // 2018 rows, and the two sets never share a FormCode because the year prefix differs.
            _dbVersion = 41;
            // For example, '19B1094C2' gets base '1094-C', dates 01/01/2019 to 12/31/2019, and
            // IsEmployeeForm 0. '19B1095BCONT' gets base '1094-B' and 1. Each guard looks only at
            // FormCode, so a row already present is left untouched even if its dates differ. The
            // date strings are read in month/day/year form under the session's date format, and GO
            // is a client-tool batch separator.
            _sql = @"
               IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '19B1094B') 
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','19B1094B','01/01/2019','12/31/2019',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '19B1095B')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','19B1095B','01/01/2019','12/31/2019',1)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '19B1095BCONT')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','19B1095BCONT','01/01/2019','12/31/2019',1)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '19B1094C1')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','19B1094C1','01/01/2019','12/31/2019',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '19B1094C2')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','19B1094C2','01/01/2019','12/31/2019',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '19B1094C3')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','19B1094C3','01/01/2019','12/31/2019',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '19B1095C')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','19B1095C','01/01/2019','12/31/2019',1)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '19B1095CCONT')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','19B1095CCONT','01/01/2019','12/31/2019',1)
                GO -- Script Break
            ";
        }
    }
}
