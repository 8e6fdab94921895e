using Microsoft.EntityFrameworkCore;
using SelleNex.KYSSSQL;

namespace Entities
{
    /// <summary>
    /// The EF Core context on the database that CommonDataProvider uses.
    /// </summary>
    public class ReadyPayContext : DbContext
    {
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            if (!optionsBuilder.IsConfigured)
            {
                optionsBuilder.UseSqlite(CommonDataProvider.Instance.GetConnectionString(CommonDataProvider.DefaultConnectionName));
            }
        }
    }
}
