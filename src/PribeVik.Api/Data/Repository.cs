using Microsoft.EntityFrameworkCore;
using PribeVik.Application.Common.Interfaces;
using PribeVik.Domain.Common;

namespace PribeVik.Api.Data;

/// <summary>
/// IRepository over the DbContext. Writes save at once and leave nothing tracked, so a caller may
/// pass a fresh instance of a row it has already saved.
/// </summary>
public class Repository<T>(PribeVikDbContext context) : IRepository<T> where T : class
{
    public IQueryable<T> TableNoTracking => context.Set<T>().AsNoTracking();

    public IQueryable<T> TableWithNoTrackingDeleted =>
        context.Set<T>().IgnoreQueryFilters().AsNoTracking().Where(e => EF.Property<bool>(e, nameof(ISoftDelete.IsDeleted)));

    public Task Add(T entity) => SaveAsync(() => context.Add(entity));

    public Task Update(T entity) => SaveAsync(() => context.Update(entity));

    private async Task SaveAsync(Action change)
    {
        try
        {
            change();
            await context.SaveChangesAsync();
        }
        finally
        {
            context.ChangeTracker.Clear();
        }
    }
}
