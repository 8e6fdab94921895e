/*
 * Registers update 47, which inserts the nine 2023 rows, including CONT2, into
 * SAffordableCareActFormOptionDetails. Each INSERT first checks for its FormCode and is skipped if
 * that code is found, so repeated runs leave one row per code.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00047 : DbVerBase
    {
        public DbVer00047() {
            // Version 47 is tied to the 2023 set below, whose codes all begin with 23 and whose
            // rows all carry the range 01/01/2023 to 12/31/2023.
            _dbVersion = 47;
            // The split matches update 46: three codes under '1094-B' and six under '1094-C'. The
            // 1094 codes are flagged IsEmployeeForm 0 and the 1095 codes 1, so '23B1094B' gets 0
            // and '23B1095BCONT' gets 1. A row found by FormCode is not changed, even if its dates
            // or flag differ. The date strings are interpreted as month/day/year under the session
            // setting, and the final GO is recognised by client tools, not by the server.
            _sql = @"
				IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '23B1094B') 
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','23B1094B','01/01/2023','12/31/2023',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '23B1095B')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','23B1095B','01/01/2023','12/31/2023',1)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '23B1095BCONT')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','23B1095BCONT','01/01/2023','12/31/2023',1)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '23B1094C1')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','23B1094C1','01/01/2023','12/31/2023',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '23B1094C2')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','23B1094C2','01/01/2023','12/31/2023',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '23B1094C3')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','23B1094C3','01/01/2023','12/31/2023',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '23B1095C')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','23B1095C','01/01/2023','12/31/2023',1)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '23B1095CCONT')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','23B1095CCONT','01/01/2023','12/31/2023',1)
				IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '23B1095CCONT2')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','23B1095CCONT2','01/01/2023','12/31/2023',1)
                GO -- Script Break
            ";
        }
    }
}
