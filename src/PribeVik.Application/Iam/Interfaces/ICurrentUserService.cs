namespace PribeVik.Application.Iam.Interfaces;

/// <summary>
/// The signed-in user of the current request: id, tenant and role from the JWT claims.
/// </summary>
public interface ICurrentUserService
{
    long UserId { get; }

    long TenantId { get; }

    bool IsAuthenticated { get; }

    string? RoleName { get; }

    void SetMockUser(long userId, long tenantId);

    void ClearMockUser();
}
