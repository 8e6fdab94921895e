/*
 * Holds the version 12 script, which adds a ProduceACAForms.Net job class when it is missing.
 */
using System.Data.SqlClient;

namespace SelleNex.JobProcessors.DbUpdates
{
    class DbVer00012 : DbVerBase
    {
        public DbVer00012()
        {
            _dbVersion = 12;
            // Unlike the version 4 job classes, this one sets allowResubmit, adminOnly and
            // allowResubmitDone all to 0.
            _sql = @"
            if not exists(select * From sjobclass where jobclass = 'ProduceACAForms.Net')
            begin
	            insert into SJobClass(jobClass,description,guidfield,allowResubmit,adminOnly,allowResubmitDone)
	            values('ProduceACAForms.Net','.Net Job to Print ACA Related Forms','7EF5394B-76E3-465B-9118-47E9E02A06C3',0,0,0)
            end 
            ";
        }
    }
}
