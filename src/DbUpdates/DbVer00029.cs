/*
 * Supplies schema-update step 29 as data: a version number and one T-SQL script, both assigned in
 * the constructor, with nothing run here. The script first rewrites three existing
 * ReadyPayConversionMapping rows and then adds many TaxCode rows for remote system M3. Each added
 * row sits behind its own existence check on TheirCode. Because of those checks, and because the
 * updates set fixed values, running the whole script a second time leaves the table unchanged.
 * Whatever consumes the inherited _dbVersion and _sql fields decides when, and whether, the script
 * is executed.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    /// <summary>
    /// Holds no members of its own and overrides nothing. Its whole effect is the pair of values
    /// the constructor places in fields inherited from DbVerBase. To add another mapping to this
    /// step, append a guarded block inside the script string rather than changing the class.
    /// </summary>
    internal class DbVer00029 : DbVerBase
    {
        /// <summary>
        /// Fills both inherited fields on every construction and does no database work. No input is
        /// taken, so each instance carries the same version number and the same script text.
        /// </summary>
        public DbVer00029()
        {
            // Pairs this script with version 29. If this number were reused by another step, two
            // scripts would claim the same version, so keep it distinct when copying the class for
            // a new step.
            _dbVersion = 29;
            // The verbatim string holds three unguarded UPDATEs followed by guarded inserts. An
            // UPDATE whose WHERE matches no row affects zero rows and raises no error. Renaming
            // PAAMBC to PA-AMBC matches nothing once it has run, because no row keeps the old
            // code. Each insert is skipped when any row already has that TheirCode, whatever its
            // itemType or RemoteSystem, so a partial earlier run cannot duplicate rows. Every row
            // is a single independent step: OH-GET1 maps to OH-GET2 and OH-GET2 maps back to
            // OH-GET1. SQL Server does not accept the trailing GO as a statement; client tools
            // treat it as a batch separator.
            _sql = @"

            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'MISUI' WHERE TheirCode = 'MIAST'
            UPDATE ReadyPayConversionMapping SET RPDepositWith = 'MOSUI' WHERE TheirCode = 'MOSUR'
            UPDATE ReadyPayConversionMapping SET TheirCode = 'PA-AMBC' where theircode = 'PAAMBC'
           

 IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode = 'FEDRNDCR') BEGIN
             INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'FEDRNDCR', 'IRS8974', 'M3', 'FITW') END
           
		   IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='MAHISP') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'MAHISP', 'MAMAC', 'M3', 'MAMAC') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='NVFBT') BEGIN
			INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'NVFBT', 'NVFBT', 'M3', 'NVFBT') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='NVGBT') BEGIN
			INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'NVGBT', 'NVGBT', 'M3', 'NVGBT') END


            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-BELE') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-BELE', 'OH-BEL3', 'M3', 'OH-BEL3') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-BELF') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-BELF', 'OH-BEL9', 'M3', 'OH-BEL9') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-COLD') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-COLD', 'OH-COLE', 'M3', 'OH-COLE') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-GET1') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-GET1', 'OH-GET2', 'M3', 'OH-GET2') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-GET2') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-GET2', 'OH-GET1', 'M3', 'OH-GET1') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-HAN1') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-HAN1', 'OH-HAN2', 'M3', 'OH-HAN2') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-HAN2') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-HAN2', 'OH-HAN1', 'M3', 'OH-HAN1') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-LOD1') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-LOD1', 'OH-LOD2', 'M3', 'OH-LOD2') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-LOD2') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-LOD2', 'OH-LOD1', 'M3', 'OH-LOD1') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-LOU6') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-LOU6', 'OH-SAIB', 'M3', 'OH-SAIB') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-LOU7') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-LOU7', 'OH-SAIC', 'M3', 'OH-SAIC') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-NE15') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-NE15', 'OH-NE1N', 'M3', 'OH-NE1N') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-NE16') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-NE16', 'OH-NE1O', 'M3', 'OH-NE1O') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-NO18') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-NO18', 'OH-NO15', 'M3', 'OH-NO15') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-OST1') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-OST1', 'OH-OST2', 'M3', 'OH-OST2') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-OST2') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-OST2', 'OH-OST1', 'M3', 'OH-OST1') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-PAT6') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-PAT6', 'OH-PAT8', 'M3', 'OH-PAT8') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-RUS8') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-RUS8', 'OH-RUS6', 'M3', 'OH-RUS6') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-RUS9') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-RUS9', 'OH-RUS7', 'M3', 'OH-RUS7') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-SMI3') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-SMI3', 'OH-SMI4', 'M3', 'OH-SMI4') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-SMI4') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-SMI4', 'OH-SMI3', 'M3', 'OH-SMI3') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-STO5') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-STO5', 'OH-STO6', 'M3', 'OH-STO6') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-STO6') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-STO6', 'OH-STO5', 'M3', 'OH-STO5') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-SYC5') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-SYC5', 'OH-SYC9', 'M3', 'OH-SYC9') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-TRI4') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-TRI4', 'OH-TRI6', 'M3', 'OH-TRI6') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-TRI5') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-TRI5', 'OH-TRI4', 'M3', 'OH-TRI4') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-TRI6') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-TRI6', 'OH-TRI5', 'M3', 'OH-TRI5') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-WAS3') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-WAS3', 'OH-WAS4', 'M3', 'OH-WAS4') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='OH-WAS4') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'OH-WAS4', 'OH-WAS3', 'M3', 'OH-WAS3') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-ABI9') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-ABI9', 'PA-ABI2', 'M3', 'PA-ABI2') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-ABIB') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-ABIB', 'PA-ABID', 'M3', 'PA-ABID') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-ABIC') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-ABIC', 'PA-ABIC', 'M3', 'PA-ABIC') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-ABID') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-ABID', 'PA-ABIM', 'M3', 'PA-ABIM') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-ALLT') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-ALLT', 'PA-AL11', 'M3', 'PA-AL11') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-ALLU') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-ALLU', '', 'M3', '') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-ALTA') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-ALTA', 'PA-ALT9', 'M3', 'PA-ALT9') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-BAL9') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-BAL9', 'PA-BAL6', 'M3', 'PA-BAL6') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-BARF') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-BARF', 'PA-BARI', 'M3', 'PA-BARI') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-BE14') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-BE14', 'PA-BET9', 'M3', 'PA-BET9') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-BE15') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-BE15', 'PA-DEE7', 'M3', 'PA-DEE7') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-BEAZ') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-BEAZ', 'PA-BEAL', 'M3', 'PA-BEAL') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-BL15') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-BL15', 'PA-BL17', 'M3', 'PA-BL17') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-BL17') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-BL17', 'PA-BL1G', 'M3', 'PA-BL1G') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-BLOQ') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-BLOQ', 'PA-BLOT', 'M3', 'PA-BLOT') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-BR1F') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-BR1F', 'PA-BR1R', 'M3', 'PA-BR1R') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-BRE7') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-BRE7', 'PA-GOV1', 'M3', 'PA-GOV1') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-BRE8') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-BRE8', 'PA-EA3C', 'M3', 'PA-EA3C') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-BRIM') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-BRIM', 'PA-BRIL', 'M3', 'PA-BRIL') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-BUC8') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-BUC8', 'PA-BUC9', 'M3', 'PA-BUC9') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-BURJ') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-BURJ', 'PA-BURT', 'M3', 'PA-BURT') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-BURK') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-BURK', 'PA-BURJ', 'M3', 'PA-BURJ') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-CARV') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-CARV', 'PA-CARK', 'M3', 'PA-CARK') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-CE15') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-CE15', 'PA-CAM9', 'M3', 'PA-CAM9') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-CL12') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-CL12', 'PA-CL1F', 'M3', 'PA-CL1F') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-CLID') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-CLID', 'PA-CLIG', 'M3', 'PA-CLIG') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-CLIE') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-CLIE', 'PA-CLIA', 'M3', 'PA-CLIA') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-CO1U') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-CO1U', 'PA-CO1X', 'M3', 'PA-CO1X') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-CO1V') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-CO1V', 'PA-CO1Y', 'M3', 'PA-CO1Y') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-COOJ') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-COOJ', 'PA-COOQ', 'M3', 'PA-COOQ') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-COV6') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-COV6', 'PA-COV7', 'M3', 'PA-COV7') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-DERF') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-DERF', 'PA-DERI', 'M3', 'PA-DERI') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-EA41') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-EA41', 'PA-EA2S', 'M3', 'PA-EA2S') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-EA4E') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-EA4E', 'PA-EA5N', 'M3', 'PA-EA5N') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-EA4G') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-EA4G', 'PA-EA4F', 'M3', 'PA-EA4F') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-EA4J') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-EA4J', 'PA-EA3K', 'M3', 'PA-EA3K') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-EA4K') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-EA4K', 'PA-EA5M', 'M3', 'PA-EA5M') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-EA4U') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-EA4U', 'PA-EA5L', 'M3', 'PA-EA5L') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-EA4V') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-EA4V', 'PA-EA4H', 'M3', 'PA-EA4H') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-EA4W') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-EA4W', 'PA-EA5J', 'M3', 'PA-EA5J') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-ELIH') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-ELIH', 'PA-ELIJ', 'M3', 'PA-ELIJ') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-ELKB') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-ELKB', 'PA-ELKF', 'M3', 'PA-ELKF') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-FAIK') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-FAIK', 'PA-FAIM', 'M3', 'PA-FAIM') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-FARB') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-FARB', 'PA-FARC', 'M3', 'PA-FARC') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-FR1N') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-FR1N', 'PA-FR2H', 'M3', 'PA-FR2H') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-FR1O') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-FR1O', 'PA-FR11', 'M3', 'PA-FR11') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-FREQ') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-FREQ', 'PA-FR2K', 'M3', 'PA-FR2K') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-GEO5') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-GEO5', 'PA-GEO6', 'M3', 'PA-GEO6') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-GET8') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-GET8', 'PA-GET7', 'M3', 'PA-GET7') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-GETA') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-GETA', 'PA-GET9', 'M3', 'PA-GET9') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-GIR9') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-GIR9', 'PA-GIRA', 'M3', 'PA-GIRA') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-GLEF') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-GLEF', 'PA-GLEJ', 'M3', 'PA-GLEJ') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-GLEN') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-GLEN', 'PA-GLEI', 'M3', 'PA-GLEI') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-GR24') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-GR24', 'PA-GR2N', 'M3', 'PA-GR2N') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-GR28') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-GR28', 'PA-GR1D', 'M3', 'PA-GR1D') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-GUI3') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-GUI3', 'PA-GUI4', 'M3', 'PA-GUI4') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-HA12') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-HA12', 'PA-HARN', 'M3', 'PA-HARN') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-HAMM') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-HAMM', 'PA-HAMP', 'M3', 'PA-HAMP') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-HANL') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-HANL', 'PA-HANB', 'M3', 'PA-HANB') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-HAT9') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-HAT9', 'PA-HATA', 'M3', 'PA-HATA') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-HOPM') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-HOPM', 'PA-HOPC', 'M3', 'PA-HOPC') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-HOR7') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-HOR7', 'PA-HOR9', 'M3', 'PA-HOR9') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-HOR7') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-HOR7', 'PA-HOR9', 'M3', 'PA-HOR9') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-HUS6') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-HUS6', 'PA-SP11', 'M3', 'PA-SP11') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-INDJ') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-INDJ', 'PA-INDC', 'M3', 'PA-INDC') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-JEFR') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-JEFR', 'PA-FR1B', 'M3', 'PA-FR1B') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-JENG') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-JENG', 'PA-JENJ', 'M3', 'PA-JENJ') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-LAKH') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-LAKH', 'PA-LAKR', 'M3', 'PA-LAKR') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-LAKI') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-LAKI', 'PA-LAK7', 'M3', 'PA-LAK7') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-LANK') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-LANK', '', 'M3', '') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-LANN') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-LANN', 'PA-LANA', 'M3', 'PA-LANA') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-LANO') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-LANO', 'PA-LANA', 'M3', 'PA-LANA') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-LEHD') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-LEHD', 'PA-LEH8', 'M3', 'PA-LEH8') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-LO22') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-LO22', 'PA-LO2E', 'M3', 'PA-LO2E') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-LO23') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-LO23', 'PA-LO2H', 'M3', 'PA-LO2H') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-LO24') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-LO24', 'PA-LO2I', 'M3', 'PA-LO2I') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-LUZ5') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-LUZ5', 'PA-LUZ6', 'M3', 'PA-LUZ6') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-MA1E') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-MA1E', 'PA-SPRW', 'M3', 'PA-SPRW') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-MANT') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-MANT', 'PA-MAN1', 'M3', 'PA-MAN1') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-MANX') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-MANX', 'PA-MANI', 'M3', 'PA-MANI') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-MEN9') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-MEN9', 'PA-MEN2', 'M3', 'PA-MEN2') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-MI1F') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-MI1F', 'PA-MILY', 'M3', 'PA-MILY') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-MI1G') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-MI1G', 'PA-ROCK', 'M3', 'PA-ROCK') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-MINA') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-MINA', 'PA-MIN7', 'M3', 'PA-MIN7') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-MO1Z') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-MO1Z', 'PA-MO2M', 'M3', 'PA-MO2M') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-MTJ8') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-MTJ8', 'PA-DON6', 'M3', 'PA-DON6') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-NE31') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-NE31', 'PA-NE3W', 'M3', 'PA-NE3W') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-NE37') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-NE37', 'PA-NEQR', 'M3', 'PA-NEQR') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-NO4X') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-NO4X', 'PA-NO4W', 'M3', 'PA-NO4W') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-NO4Y') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-NO4Y', 'PA-IRW3', 'M3', 'PA-IRW3') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-NO4Z') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-NO4Z', 'PA-NO69', 'M3', 'PA-NO69') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-NO54') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-NO54', 'PA-NO6A', 'M3', 'PA-NO6A') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-NO5B') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-NO5B', 'PA-SP19', 'M3', 'PA-SP19') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-PARK') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-PARK', 'PA-PARM', 'M3', 'PA-PARM') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-PE2U') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-PE2U', 'PA-PE3B', 'M3', 'PA-PE3B') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-PE2W') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-PE2W', 'PA-PE2B', 'M3', 'PA-PE2B') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-PERN') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-PERN', 'PA-PERO', 'M3', 'PA-PERO') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-PI11') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-PI11', 'PA-PINR', 'M3', 'PA-PINR') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-PITS') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-PITS', 'PA-PITR', 'M3', 'PA-PITR') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-PLE8') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-PLE8', 'PA-PLE9', 'M3', 'PA-PLE9') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-PLE9') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-PLE9', 'PA-PLEA', 'M3', 'PA-PLEA') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-PLEA') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-PLEA', 'PA-PLE8', 'M3', 'PA-PLE8') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-POTG') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-POTG', '', 'M3', '') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-ROCT') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-ROCT', 'PA-ROCG', 'M3', 'PA-ROCG') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-ROCV') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-ROCV', 'PA-BRAQ', 'M3', 'PA-BRAQ') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-ROSO') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-ROSO', 'PA-ROSH', 'M3', 'PA-ROSH') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-SAY3') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-SAY3', 'PA-SAY5', 'M3', 'PA-SAY5') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-SO3X') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-SO3X', 'PA-SCO9', 'M3', 'PA-SCO9') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-SO3Y') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-SO3Y', 'PA-MCKC', 'M3', 'PA-MCKC') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-SO3Z') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-SO3Z', 'PA-SO3X', 'M3', 'PA-SO3X') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-SO41') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-SO41', 'PA-SO3Z', 'M3', 'PA-SO3Z') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-SO42') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-SO42', 'PA-SO29', 'M3', 'PA-SO29') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-SO43') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-SO43', 'PA-SO41', 'M3', 'PA-SO41') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-SO45') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-SO45', 'PA-SO3Y', 'M3', 'PA-SO3Y') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-SO46') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-SO46', 'PA-SO52', 'M3', 'PA-SO52') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-SO47') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-SO47', 'PA-SO51', 'M3', 'PA-SO51') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-SP1P') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-SP1P', 'PA-SP13', 'M3', 'PA-SP13') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-SP1T') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-SP1T', 'PA-SP21', 'M3', 'PA-SP21') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-SPA5') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-SPA5', 'PA-SPA4', 'M3', 'PA-SPA4') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-STL3') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-STL3', 'PA-SAIF', 'M3', 'PA-SAIF') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-STRG') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-STRG', 'PA-STRH', 'M3', 'PA-STRH') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-STRJ') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-STRJ', '', 'M3', '') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-SUMJ') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-SUMJ', 'PA-SUMN', 'M3', 'PA-SUMN') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-TOB6') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-TOB6', 'PA-TOB7', 'M3', 'PA-TOB7') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-TUNE') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-TUNE', 'PA-TUNI', 'M3', 'PA-TUNI') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-TYRL') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-TYRL', 'PA-TYRN', 'M3', 'PA-TYRN') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-UN1S') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-UN1S', 'PA-UN1R', 'M3', 'PA-UN1R') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-UN1T') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-UN1T', 'PA-UN2B', 'M3', 'PA-UN2B') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-UN1U') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-UN1U', 'PA-NO31', 'M3', 'PA-NO31') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-UP1Z') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-UP1Z', 'PA-UPPC', 'M3', 'PA-UPPC') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-UP21') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-UP21', 'PA-UP23', 'M3', 'PA-UP23') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-UP23') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-UP23', 'PA-UP13', 'M3', 'PA-UP13') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-UP26') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-UP26', 'PA-UP2S', 'M3', 'PA-UP2S') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-WA1V') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-WA1V', 'PA-WA1W', 'M3', 'PA-WA1W') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-WAYQ') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-WAYQ', 'PA-WA2E', 'M3', 'PA-WA2E') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-WE4T') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-WE4T', 'PA-WE4V', 'M3', 'PA-WE4V') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-WE4U') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-WE4U', 'PA-WE4T', 'M3', 'PA-WE4T') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-WE4W') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-WE4W', 'PA-WE4X', 'M3', 'PA-WE4X') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-WE4Y') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-WE4Y', 'PA-WE2Y', 'M3', 'PA-WE2Y') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-WE51') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-WE51', 'PA-WE45', 'M3', 'PA-WE45') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-WE54') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-WE54', 'PA-WE4U', 'M3', 'PA-WE4U') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-WE55') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-WE55', 'PA-WE68', 'M3', 'PA-WE68') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-WE57') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-WE57', 'PA-WE3H', 'M3', 'PA-WE3H') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-WE58') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-WE58', 'PA-WE2T', 'M3', 'PA-WE2T') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-WH12') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-WH12', 'PA-WH19', 'M3', 'PA-WH19') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-WI1R') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-WI1R', 'PA-WI29', 'M3', 'PA-WI29') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-WI1S') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-WI1S', 'PA-WI1Q', 'M3', 'PA-WI1Q') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='PA-WORD') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'PA-WORD', 'PA-WORF', 'M3', 'PA-WORF') END
            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode ='SDADM') BEGIN
            INSERT INTO ReadyPayConversionMapping(itemType, theirCode, RPCode, RemoteSystem, RPDepositWith) VALUES('TaxCode', 'SDADM', 'SDAFR', 'M3', 'SDSUI') END

            GO -- Script Break
           
            ";
        }
    }
}
