/*
 * Defines database update step 23. Its only content is one block of T-SQL that rewrites stored
 * code mappings in the ReadyPayConversionMapping table, for rows whose RemoteSystem is 'M3'. The
 * constructor is the only logic: it puts the version number and the SQL text into members
 * inherited from DbVerBase, and nothing here runs the script. Almost every statement sets the
 * RPDepositWith column of rows picked by ItemType and TheirCode, and one final statement sets
 * RPCode instead. Each statement is a plain UPDATE with literal values, so it leaves unmatched
 * rows alone and gives the same result if it is run again on unchanged data.
 */
using Entities;

namespace SelleNex.JobProcessors.DbUpdates
{
    /// <summary>
    /// The class has no access modifier, so it is internal to its assembly. It declares no fields
    /// or methods of its own and relies on DbVerBase members for the version and the script.
    /// DbVer00028 below has the same shape, with a different number and different SQL.
    /// </summary>
    class DbVer00023 : DbVerBase
    {
        /// <summary>
        /// The base constructor runs first, so the two assignments below replace any values
        /// DbVerBase gave _dbVersion and _sql. Building the object does not touch the database. The
        /// script ends with GO, which SQL Server client tools treat as a batch separator; it is not
        /// a T-SQL statement, and sent to the server unchanged it would be a syntax error. The last
        /// UPDATE sets RPCode rather than RPDepositWith for 'PA-YEA2', so that row ends with both
        /// columns set to 'PA-YEA1'.
        /// </summary>
        public DbVer00023() : base()
        {
            // The value 23 matches the number in the class name, but only this assignment stores
            // it. Renaming the class or changing this number on its own would leave the two out of
            // step.
            _dbVersion = 23;
            // The verbatim literal keeps every line break and leading space. The text holds only
            // single quotes, so no escaping is needed here; a double quote added inside would have
            // to be doubled. Each UPDATE filters on ItemType, TheirCode and RemoteSystem, so
            // 'SCRPY' is updated twice without conflict: the CombineTaxCode row gets 'SCSUI' and
            // the TaxCode row gets ''. Several rows are set to an empty string, which is not NULL,
            // and several source codes can share one target, as 'OH-MILD' and 'OH-MILG' both
            // become 'OH-MILG'. No statement changes a filter column, so their order does not
            // change the result.
            _sql = @"

            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'SCSUI' WHERE ItemType ='CombineTaxCode' AND TheirCode = 'SCRPY' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = '' WHERE ItemType ='TaxCode' AND TheirCode = 'ARAST' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = '' WHERE ItemType ='TaxCode' AND TheirCode = 'FITWVI' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'FITW' WHERE ItemType ='TaxCode' AND TheirCode = 'HA-SS' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'FITW43' WHERE ItemType ='TaxCode' AND TheirCode = 'HA43-SS' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'FITW43' WHERE ItemType ='TaxCode' AND TheirCode = 'HA43PR-SS' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'FITWPR' WHERE ItemType ='TaxCode' AND TheirCode = 'HAPR-SS' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = '' WHERE ItemType ='TaxCode' AND TheirCode = 'KSSUR' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'MAMAC' WHERE ItemType ='TaxCode' AND TheirCode = 'MAHI' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = '' WHERE ItemType ='TaxCode' AND TheirCode = 'MEDVI' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = '' WHERE ItemType ='TaxCode' AND TheirCode = 'MEDVI-R' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'MISUI' WHERE ItemType ='TaxCode' AND TheirCode = 'MIAST' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'MOSUI' WHERE ItemType ='TaxCode' AND TheirCode = 'MOSUR' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'NVBF' WHERE ItemType ='TaxCode' AND TheirCode = 'NVBND' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = '' WHERE ItemType ='TaxCode' AND TheirCode = 'NVFBT' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = '' WHERE ItemType ='TaxCode' AND TheirCode = 'NVGBT' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'NYMCT' WHERE ItemType ='TaxCode' AND TheirCode = 'NY-MTA1' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = '' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-JER3' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = '' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-JER4' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-MILG' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-MILD' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-MILH' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-MILE' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-MILF' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-MILF' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-MILG' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-MILG' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-MILH' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-MILH' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-NE1J' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-NE1J' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-NE1K' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-NE1K' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-NE1L' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-NE1L' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-NE1M' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-NE1M' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-NE1N' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-NE1N' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-NE1O' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-NE1O' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-NE1P' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-NE1P' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-NE1Q' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-NE1Q' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-NO12' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-NO12' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-NO13' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-NO13' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-NO14' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-NO14' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-PAT2' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-PAT2' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-PAT3' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-PAT3' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-PAT4' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-PAT4' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-PAT5' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-PAT5' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-WAY5' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-WAY5' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-WAY6' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-WAY6' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-WAY7' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-WAY7' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'OH-WAY8' WHERE ItemType ='TaxCode' AND TheirCode = 'OH-WAY8' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'PA-BUF6' WHERE ItemType ='TaxCode' AND TheirCode = 'PA-BUFB' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'PA-CL12' WHERE ItemType ='TaxCode' AND TheirCode = 'PA-CL10' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'PA-GEI4' WHERE ItemType ='TaxCode' AND TheirCode = 'PA-GEI5' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'PA-GEI3' WHERE ItemType ='TaxCode' AND TheirCode = 'PA-GEI6' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'PA-MTH2' WHERE ItemType ='TaxCode' AND TheirCode = 'PA-MTH3' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'PA-MO1X' WHERE ItemType ='TaxCode' AND TheirCode = 'PA-MTP9' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'PA-MUN6' WHERE ItemType ='TaxCode' AND TheirCode = 'PA-MUNH' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'PA-ONT2' WHERE ItemType ='TaxCode' AND TheirCode = 'PA-ONT3' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = '' WHERE ItemType ='TaxCode' AND TheirCode = 'PA-RAC2' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = '' WHERE ItemType ='TaxCode' AND TheirCode = 'PA-RIV6' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'PA-SAE2' WHERE ItemType ='TaxCode' AND TheirCode = 'PA-SAE3' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'PA-SO36' WHERE ItemType ='TaxCode' AND TheirCode = 'PA-SO44' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'PA-SAIF' WHERE ItemType ='TaxCode' AND TheirCode = 'PA-STL2' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'PA-TEX1' WHERE ItemType ='TaxCode' AND TheirCode = 'PA-TEX2' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'PA-YEA1' WHERE ItemType ='TaxCode' AND TheirCode = 'PA-YEA2' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'PA-YOUM' WHERE ItemType ='TaxCode' AND TheirCode = 'PA-YOUH' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'PA-AMB6' WHERE ItemType ='TaxCode' AND TheirCode = 'PAAMBC' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = '' WHERE ItemType ='TaxCode' AND TheirCode = 'SCRPY' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = '' WHERE ItemType ='TaxCode' AND TheirCode = 'SSVI' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = '' WHERE ItemType ='TaxCode' AND TheirCode = 'SSVI-R' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'WV-HUN1' WHERE ItemType ='TaxCode' AND TheirCode = 'WV-HUN2' AND RemoteSystem = 'M3'
            UPDATE ReadyPayConversionMapping SET RPCode = 'PA-YEA1' WHERE ItemType = 'TaxCode' AND TheirCode = 'PA-YEA2' AND RemoteSystem = 'M3'

            GO -- Script Break
	    
              ";
        }
    }
}
