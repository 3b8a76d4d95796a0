/*
 * Contract for finding a tenant by id or by primary domain, each wrapped in a Response.
 */
using PribeVik.Application.Ten.Services.Dtos;
using PribeVik.Common.Models.Responses;

namespace PribeVik.Application.Ten.Interfaces;

public interface ITenantService
{
    Task<Response<CreateTenantResDto>> GetTenantByIdAsync(long tenantId);

    Task<Response<CreateTenantResDto>> GetTenantByDomainAsync(string domain);
}
