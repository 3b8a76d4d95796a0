/*
 * Contract for reading one tenant's SMTP configuration, wrapped in a Response.
 */
using PribeVik.Application.Ten.Services.Dtos;
using PribeVik.Common.Models.Responses;

namespace PribeVik.Application.Ten.Interfaces;

public interface ITenantConfigurationService
{
    Task<Response<TenantConfigurationDto>> GetTenantConfigurationAsync(long tenantId);
}
