/*
 * Exposes the company, calendar, employee and accrual tables as EF Core sets over a SQLite
 * database. OnConfiguring supplies the connection only when no options were given, and
 * OnModelCreating declares each table's key and stores calendar ids as strings.
 */
using Microsoft.EntityFrameworkCore;
using SelleNex.KYSSSQL;

namespace Entities
{
    /// <summary>
    /// The EF Core context on the database that CommonDataProvider uses.
    /// </summary>
    public class ReadyPayContext : DbContext
    {
        public DbSet<CInfo> CInfo { get; set; }
        public DbSet<CCalendar> CCalendar { get; set; }
        public DbSet<SServiceDetail> SServiceDetail { get; set; }
        public DbSet<EInfo> EInfo { get; set; }
        public DbSet<CAccr> CAccr { get; set; }
        public DbSet<EAccr> EAccr { get; set; }
        public DbSet<EAccrHist> EAccrHist { get; set; }
        public DbSet<EAccrBalanceHistory> EAccrBalanceHistory { get; set; }
        public DbSet<EEmployeeEligibilityLog> EEmployeeEligibilityLog { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Options supplied before this runs are kept. Only an unconfigured builder falls back
            // to the provider's default connection string.
            if (!optionsBuilder.IsConfigured)
            {
                optionsBuilder.UseSqlite(CommonDataProvider.Instance.GetConnectionString(CommonDataProvider.DefaultConnectionName));
            }
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<CInfo>().HasKey(c => c.co);
            modelBuilder.Entity<CCalendar>().HasKey(c => c.calendarId);
            // Without a key, EF Core can query SServiceDetail but never tracks or saves its rows.
            modelBuilder.Entity<SServiceDetail>().HasNoKey();
            // Employees and company accruals use composite keys with co, so the same id or bcode
            // may appear under different companies.
            modelBuilder.Entity<EInfo>().HasKey(e => new { e.co, e.id });
            modelBuilder.Entity<CAccr>().HasKey(a => new { a.co, a.bcode });
            // The per-employee accrual, history and log tables are keyed by Guidfield alone, so
            // their employee and accrual columns may repeat freely across rows.
            modelBuilder.Entity<EAccr>().HasKey(a => a.Guidfield);
            modelBuilder.Entity<EAccrHist>().HasKey(h => h.Guidfield);
            modelBuilder.Entity<EAccrBalanceHistory>().HasKey(b => b.Guidfield);
            modelBuilder.Entity<EEmployeeEligibilityLog>().HasKey(l => l.Guidfield);

            // The entity layer keeps calendar ids as text.
            modelBuilder.Entity<CInfo>().Property(c => c.calendarId).HasConversion<string>();
            modelBuilder.Entity<CCalendar>().Property(c => c.calendarId).HasConversion<string>();
            modelBuilder.Entity<EAccrBalanceHistory>().Property(b => b.calendarId).HasConversion<string>();
            modelBuilder.Entity<EEmployeeEligibilityLog>().Property(l => l.calendarId).HasConversion<string>();
        }
    }
}
