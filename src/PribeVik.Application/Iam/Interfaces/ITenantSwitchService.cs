/*
 * Contract for moving a user between tenants: checking the switch, performing it, and listing the
 * tenant ids the user can reach.
 */
using PribeVik.Common.Models.Responses;

namespace PribeVik.Application.Iam.Interfaces;

public interface ITenantSwitchService
{
    Task<Response<bool>> CanSwitchTenantAsync(long userId, long targetTenantId);

    Task<Response<string>> SwitchTenantAsync(long userId, long targetTenantId);

    Task<Response<List<long>>> GetAccessibleTenantsAsync(long userId);
}
