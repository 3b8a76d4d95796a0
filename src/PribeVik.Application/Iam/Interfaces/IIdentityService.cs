/*
 * Contract for user and role management: creating, finding and updating users; checking, changing
 * and resetting passwords; and creating, renaming, deleting and assigning roles. Look-ups by
 * e-mail or user name take an optional tenant id, since the same e-mail may have an account in
 * several tenants.
 */
using PribeVik.Domain.Iam.Entities;

namespace PribeVik.Application.Iam.Interfaces;

public interface IIdentityService
{
    Task<IdentityResult> CreateUserAsync(User applicationUser, string password);

    Task<IdentityResult> UpdateUserAsync(User applicationUser);

    Task<User?> FindByEmailAsync(string email, long? tenantId = null);

    Task<User?> FindByIdAsync(long id);

    Task<User?> FindByUserNameAsync(string userName, long? tenantId = null);

    Task<bool> CheckPasswordAsync(User user, string password);

    Task<IdentityResult> ChangePasswordAsync(User user, string currentPassword, string newPassword);

    Task<string> GeneratePasswordResetTokenAsync(User user);

    Task<IdentityResult> ResetPasswordAsync(User user, string token, string password);

    /// <summary>
    /// Roles belong to a tenant, so creating a role and finding one by name both need the tenant
    /// id.
    /// </summary>
    Task<bool> CreateRoleAsync(string name, long tenantId);

    Task<bool> UpdateRoleAsync(long roleId, string newName);

    Task<bool> DeleteRoleAsync(Role role);

    Task<List<string>> GetRolesAsync(string? roleName, long? tenantId = null);

    Task<List<string>> GetUserRolesAsync(User user);

    Task<Role?> GetRoleAsync(string roleName, long tenantId);

    Task<Role?> GetRoleAsync(long roleId);

    Task<IdentityResult> AddToRoleAsync(User user, long roleId);

    Task<IdentityResult> RemoveFromRoleAsync(User user, long roleId);

    Task<IdentityResult> UpdateUserRolesAsync(User user, List<long> roleIds);
}
