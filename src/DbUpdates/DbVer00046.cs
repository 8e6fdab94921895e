/*
 * Registers update 46, which inserts nine 2022 rows into SAffordableCareActFormOptionDetails. The
 * set includes the CONT2 code that earlier years added separately. Each INSERT is skipped when its
 * FormCode already exists, so the script can be run again without duplicating rows.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00046 : DbVerBase
    {
        public DbVer00046() {
            // Version 46 pairs with the 2022 script below. Every code starts with 22, and every
            // row carries the range 01/01/2022 to 12/31/2022.
            _dbVersion = 46;
            // Three rows use base '1094-B' and six use '1094-C', with IsEmployeeForm 0 for the
            // 1094 codes and 1 for the 1095 codes. For example, '22B1094C1' gets 0 and
            // '22B1095CCONT2' gets 1. The guards test FormCode alone, so an existing row keeps its
            // other values. The tab-indented line before the CONT2 block changes only whitespace.
            // The dates are month/day/year strings converted under the session's date format, and
            // GO is a client-tool batch separator.
            _sql = @"
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '22B1094B') 
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','22B1094B','01/01/2022','12/31/2022',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '22B1095B')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','22B1095B','01/01/2022','12/31/2022',1)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '22B1095BCONT')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','22B1095BCONT','01/01/2022','12/31/2022',1)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '22B1094C1')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','22B1094C1','01/01/2022','12/31/2022',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '22B1094C2')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','22B1094C2','01/01/2022','12/31/2022',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '22B1094C3')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','22B1094C3','01/01/2022','12/31/2022',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '22B1095C')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','22B1095C','01/01/2022','12/31/2022',1)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '22B1095CCONT')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','22B1095CCONT','01/01/2022','12/31/2022',1)
				IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '22B1095CCONT2')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','22B1095CCONT2','01/01/2022','12/31/2022',1)
                GO -- Script Break
            ";
        }
    }
}
