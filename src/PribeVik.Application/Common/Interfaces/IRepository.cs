namespace PribeVik.Application.Common.Interfaces;

/// <summary>
/// Reads and writes one entity type. Reads are untracked; Add and Update save at once.
/// </summary>
public interface IRepository<T> where T : class
{
    /// <summary>The rows that are not soft-deleted, untracked.</summary>
    IQueryable<T> TableNoTracking { get; }

    /// <summary>The soft-deleted rows only, untracked.</summary>
    IQueryable<T> TableWithNoTrackingDeleted { get; }

    Task Add(T entity);

    Task Update(T entity);
}
