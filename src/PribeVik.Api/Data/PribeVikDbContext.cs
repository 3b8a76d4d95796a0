using Microsoft.EntityFrameworkCore;
using PribeVik.Domain.Iam.Entities;
using PribeVik.Domain.Ten.Entities;

namespace PribeVik.Api.Data;

/// <summary>
/// The tables the jobs read and write. Soft-deleted rows are hidden by a query filter; there is no
/// tenant filter, since the services name the tenant in their own queries.
/// </summary>
public class PribeVikDbContext(DbContextOptions<PribeVikDbContext> options) : DbContext(options)
{
    public DbSet<User> Users => Set<User>();
    public DbSet<Role> Roles => Set<Role>();
    public DbSet<UserRole> UserRoles => Set<UserRole>();
    public DbSet<Tenant> Tenants => Set<Tenant>();
    public DbSet<TenantConfiguration> TenantConfigurations => Set<TenantConfiguration>();

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<User>().HasQueryFilter(e => !e.IsDeleted);
        modelBuilder.Entity<Role>().HasQueryFilter(e => !e.IsDeleted);
        modelBuilder.Entity<UserRole>().HasKey(e => new { e.UserId, e.RoleId });
        modelBuilder.Entity<UserRole>().HasQueryFilter(e => !e.IsDeleted);
        modelBuilder.Entity<Tenant>().HasQueryFilter(e => !e.IsDeleted);
        modelBuilder.Entity<TenantConfiguration>().HasQueryFilter(e => !e.IsDeleted);
    }
}
