/*
 * Finds a single tenant by id or by domain. Each public method builds a filtered query and hands
 * it to FindAsync, which projects it to a CreateTenantResDto and wraps the result in a Response.
 */
using Microsoft.EntityFrameworkCore;
using PribeVik.Application.Common.Interfaces;
using PribeVik.Application.Ten.Interfaces;
using PribeVik.Application.Ten.Services.Dtos;
using PribeVik.Common.Models.Responses;
using PribeVik.Domain.Ten.Entities;

namespace PribeVik.Application.Ten.Services;

public class TenantService(IRepository<Tenant> tenantRepository) : ITenantService
{
    /// <summary>
    /// The query filter hides soft-deleted tenants, so their ids report "Tenant not found".
    /// </summary>
    public Task<Response<CreateTenantResDto>> GetTenantByIdAsync(long tenantId) =>
        FindAsync(tenantRepository.TableNoTracking.Where(t => t.Id == tenantId));

    /// <summary>
    /// The tenant whose primary domain is the given host name, compared without case.
    /// </summary>
    public Task<Response<CreateTenantResDto>> GetTenantByDomainAsync(string domain) =>
        FindAsync(tenantRepository.TableNoTracking.Where(t => t.PrimaryDomain.ToLower() == domain.ToLower()));

    /// <summary>
    /// The projection runs in the database, so only three columns are read. IsSuccess is true
    /// exactly when a row comes back; for example, an unknown id gives false, "Tenant not found"
    /// and a null Result.
    /// </summary>
    private static async Task<Response<CreateTenantResDto>> FindAsync(IQueryable<Tenant> query)
    {
        var tenant = await query
            .Select(t => new CreateTenantResDto { Id = t.Id, Name = t.Name, PrimaryDomain = t.PrimaryDomain })
            .FirstOrDefaultAsync();

        return new Response<CreateTenantResDto>
        {
            IsSuccess = tenant != null,
            Message = tenant != null ? "Tenant found" : "Tenant not found",
            Result = tenant
        };
    }
}
