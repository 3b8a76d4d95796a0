/*
 * Manages users, passwords and roles over repositories for users, roles and user-role links, and
 * reports most failures as IdentityResult or bool values instead of throwing. Lookups by email,
 * user name or role name can target a tenant other than the caller's. They switch the shared
 * current-user service to that tenant and put it back in a finally block. The user's SecurityStamp
 * also holds the password reset token, so generating a token, changing a password or resetting one
 * each replaces it. Roles and user-role links are deleted softly through IsDeleted, and assigning
 * a role brings a soft-deleted link back.
 */
using PribeVik.Application.Common.Interfaces;
using PribeVik.Application.Iam.Interfaces;
using PribeVik.Domain.Iam.Entities;
using Microsoft.EntityFrameworkCore;

namespace PribeVik.Identity;

public class IdentityService : IIdentityService
{
    private readonly IPasswordHasher _passwordHasher;
    private readonly IRepository<User> _userRepository;
    private readonly IRepository<Role> _roleRepository;
    private readonly IRepository<UserRole> _userRoleRepository;
    /// <summary>
    /// This is state shared with the rest of the request: the tenant-targeted lookups temporarily
    /// overwrite its tenant and user through SetMockUser, so anything reading it during such a call
    /// sees the target tenant.
    /// </summary>
    private readonly ICurrentUserService _currentUserService;

    public IdentityService(
        IPasswordHasher passwordHasher, 
        IRepository<User> userRepository, 
        IRepository<Role> roleRepository,
        IRepository<UserRole> userRoleRepository,
        ICurrentUserService currentUserService)
    {
        _passwordHasher = passwordHasher;
        _userRepository = userRepository;
        _roleRepository = roleRepository;
        _userRoleRepository = userRoleRepository;
        _currentUserService = currentUserService;
    }

    public async Task<IdentityResult> CreateUserAsync(User applicationUser, string password)
    {
        try
        {
            if (await FindByEmailAsync(applicationUser.Email, applicationUser.TenantId) != null)
                return IdentityResult.Failed(new IdentityError { Code = "DuplicateEmail", Description = "A user with this email already exists in this tenant." });

            if (await FindByUserNameAsync(applicationUser.UserName, applicationUser.TenantId) != null)
                return IdentityResult.Failed(new IdentityError { Code = "DuplicateUserName", Description = "A user with this username already exists in this tenant." });

            applicationUser.PasswordHash = _passwordHasher.HashPassword(password);
            // The normalized columns are what FindByUserNameAsync and FindByEmailAsync compare
            // against, so they must be set here or the new user could not be found by those
            // lookups.
            applicationUser.NormalizedUserName = applicationUser.UserName.ToUpperInvariant();
            applicationUser.NormalizedEmail = applicationUser.Email.ToUpperInvariant();
            // A fresh stamp means no reset token can match this user until
            // GeneratePasswordResetTokenAsync stores one.
            applicationUser.SecurityStamp = Guid.NewGuid().ToString();

            await _userRepository.Add(applicationUser);

            return IdentityResult.Success;
        }
        catch (Exception ex)
        {
            return IdentityResult.Failed(new IdentityError { Code = "CreateUserError", Description = ex.Message });
        }
    }

    /// <summary>
    /// Only the normalized fields are recomputed. PasswordHash and SecurityStamp are saved as they
    /// are on the passed entity.
    /// </summary>
    public async Task<IdentityResult> UpdateUserAsync(User applicationUser)
    {
        try
        {
            applicationUser.NormalizedUserName = applicationUser.UserName.ToUpperInvariant();
            applicationUser.NormalizedEmail = applicationUser.Email.ToUpperInvariant();
            
            await _userRepository.Update(applicationUser);
            return IdentityResult.Success;
        }
        catch (Exception ex)
        {
            return IdentityResult.Failed(new IdentityError { Code = "UpdateUserError", Description = ex.Message });
        }
    }

    public async Task<User?> FindByEmailAsync(string email, long? tenantId = null)
    {
        // Save and mock current tenant if needed for EF Core Query filter bypass
        long originalTenantId = _currentUserService.TenantId;
        long originalUserId = _currentUserService.UserId;
        bool shouldRestore = false;

        // The tenant is switched only when one is given and it differs. Example: caller tenant 0
        // and user id 0, lookup for tenant 7, gives SetMockUser(1, 7). The finally block then
        // calls ClearMockUser, because the original tenant was not above 0.
        if (tenantId.HasValue && tenantId.Value != originalTenantId)
        {
            _currentUserService.SetMockUser(originalUserId > 0 ? originalUserId : 1, tenantId.Value);
            shouldRestore = true;
        }

        try
        {
            // The email is upper-cased inside the query to match NormalizedEmail, which makes the
            // match case-insensitive. Soft-deleted users are excluded.
            var query = _userRepository.TableNoTracking.Where(u => u.NormalizedEmail == email.ToUpperInvariant() && !u.IsDeleted);

            if (tenantId.HasValue)
            {
                // This explicit tenant condition still narrows the results when the tenant was not
                // switched because it already matched the caller's.
                query = query.Where(u => u.TenantId == tenantId.Value);
            }

            return await query.FirstOrDefaultAsync();
        }
        finally
        {
            if (shouldRestore)
            {
                // Restoring with SetMockUser when the original tenant was positive keeps the
                // caller's tenant active. A caller with no tenant gets the mock cleared instead.
                if (originalTenantId > 0)
                {
                    _currentUserService.SetMockUser(originalUserId > 0 ? originalUserId : 1, originalTenantId);
                }
                else
                {
                    _currentUserService.ClearMockUser();
                }
            }
        }
    }

    /// <summary>
    /// This lookup has no tenant condition and does not switch the tenant, so it returns whatever
    /// the repository's own filtering allows for that id.
    /// </summary>
    public async Task<User?> FindByIdAsync(long id)
    {
        return await _userRepository.TableNoTracking.Where(u => u.Id == id && !u.IsDeleted).FirstOrDefaultAsync();
    }

    public async Task<User?> FindByUserNameAsync(string userName, long? tenantId = null)
    {
        // Save and mock current tenant if needed for EF Core Query filter bypass
        long originalTenantId = _currentUserService.TenantId;
        long originalUserId = _currentUserService.UserId;
        bool shouldRestore = false;

        if (tenantId.HasValue && tenantId.Value != originalTenantId)
        {
            _currentUserService.SetMockUser(originalUserId > 0 ? originalUserId : 1, tenantId.Value);
            shouldRestore = true;
        }

        try
        {
            // This works like FindByEmailAsync, with NormalizedUserName compared against the
            // upper-cased name.
            var query = _userRepository.TableNoTracking.Where(u => u.NormalizedUserName == userName.ToUpperInvariant() && !u.IsDeleted);
            
            if (tenantId.HasValue)
            {
                query = query.Where(u => u.TenantId == tenantId.Value);
            }

            return await query.FirstOrDefaultAsync();
        }
        finally
        {
            if (shouldRestore)
            {
                if (originalTenantId > 0)
                {
                    _currentUserService.SetMockUser(originalUserId > 0 ? originalUserId : 1, originalTenantId);
                }
                else
                {
                    _currentUserService.ClearMockUser();
                }
            }
        }
    }

    /// <summary>
    /// A null user or an empty stored hash fails without calling the hasher, so accounts without a
    /// password can never pass this check.
    /// </summary>
    public async Task<bool> CheckPasswordAsync(User user, string password)
    {
        if (user == null || string.IsNullOrEmpty(user.PasswordHash))
            return false;

        return _passwordHasher.VerifyPassword(user.PasswordHash, password);
    }

    public async Task<IdentityResult> ChangePasswordAsync(User user, string currentPassword, string newPassword)
    {
        // The current password is verified first. A wrong one returns InvalidPassword and leaves
        // the user untouched.
        if (!await CheckPasswordAsync(user, currentPassword))
            return IdentityResult.Failed(new IdentityError { Code = "InvalidPassword", Description = "Current password is incorrect." });

        user.PasswordHash = _passwordHasher.HashPassword(newPassword);
        // Replacing the stamp also invalidates any outstanding reset token, since
        // ResetPasswordAsync accepts a token only while it equals the stamp.
        user.SecurityStamp = Guid.NewGuid().ToString();

        await _userRepository.Update(user);

        return IdentityResult.Success;
    }

    public async Task<string> GeneratePasswordResetTokenAsync(User user)
    {
        var bytes = new byte[32];
        using var rng = System.Security.Cryptography.RandomNumberGenerator.Create();
        rng.GetBytes(bytes);
        // 32 random bytes encode to 44 Base64 characters, one of them '=' padding. Swapping '+'
        // and '/' and dropping the padding gives 43 URL-safe characters, and the token ends with
        // the time it expires, a day from now, in UTC ticks.
        var token = Convert.ToBase64String(bytes).Replace("+", "-").Replace("/", "_").Replace("=", "")
                    + "." + DateTime.UtcNow.AddDays(1).Ticks;

        // Storing the token as the stamp means only the most recently generated token is valid.
        // Generating another overwrites the earlier one.
        user.SecurityStamp = token; 
        await _userRepository.Update(user);

        return token;
    }

    public async Task<IdentityResult> ResetPasswordAsync(User user, string token, string password)
    {
        // This is an exact ordinal comparison with the stored stamp. Stripped padding or case
        // changes make the token fail, and so does a token past the expiry it ends with.
        if (user.SecurityStamp != token || !long.TryParse(token.Split('.').Last(), out var expires) || expires < DateTime.UtcNow.Ticks)
            return IdentityResult.Failed(new IdentityError { Code = "InvalidToken", Description = "Invalid password reset token." });

        // Once the token passes, the stamp is replaced by a GUID, which makes the token
        // single-use. Completing a reset also marks the email as confirmed.
        user.PasswordHash = _passwordHasher.HashPassword(password);
        user.SecurityStamp = Guid.NewGuid().ToString();
        user.EmailConfirmed = true;

        await _userRepository.Update(user);

        return IdentityResult.Success;
    }

    // Role Management
    public async Task<bool> CreateRoleAsync(string name, long tenantId)
    {
        try
        {
            var existingRole = await GetRoleAsync(name, tenantId);
            if (existingRole != null) return false;

            var role = new Role { Name = name, NormalizedName = name.ToUpperInvariant(), TenantId = tenantId };
            await _roleRepository.Add(role);
            return true;
        }
        catch { return false; }
    }

    public async Task<bool> UpdateRoleAsync(long roleId, string newName)
    {
        try
        {
            // The role is looked up by id, so a soft-deleted role yields false.
            var role = await GetRoleAsync(roleId);
            if (role == null) return false;
            
            role.Name = newName;
            role.NormalizedName = newName.ToUpperInvariant();
            await _roleRepository.Update(role);
            return true;
        }
        catch { return false; }
    }

    /// <summary>
    /// Only the role is marked deleted and its user-role links are left as they are.
    /// GetUserRolesAsync drops them anyway because it excludes deleted roles.
    /// </summary>
    public async Task<bool> DeleteRoleAsync(Role role)
    {
        try
        {
            role.IsDeleted = true;
            await _roleRepository.Update(role);
            return true;
        }
        catch { return false; }
    }

    /// <summary>
    /// Unlike GetRoleAsync, this returns names only, skips inactive roles and matches by substring.
    /// For example, "adm" matches both ADMIN and SYSADMIN. A null or empty name returns every
    /// active, non-deleted role in scope.
    /// </summary>
    public async Task<List<string>> GetRolesAsync(string? roleName, long? tenantId = null)
    {
        // Save and mock current tenant if needed for EF Core Query filter bypass
        long originalTenantId = _currentUserService.TenantId;
        long originalUserId = _currentUserService.UserId;
        bool shouldRestore = false;

        if (tenantId.HasValue && tenantId.Value != originalTenantId)
        {
            _currentUserService.SetMockUser(originalUserId > 0 ? originalUserId : 1, tenantId.Value);
            shouldRestore = true;
        }

        try
        {
            var query = _roleRepository.TableNoTracking.Where(r => !r.IsDeleted && r.IsActive);

            if (tenantId.HasValue)
            {
                query = query.Where(r => r.TenantId == tenantId.Value);
            }

            if (!string.IsNullOrEmpty(roleName))
            {
                query = query.Where(r => r.NormalizedName.Contains(roleName.ToUpperInvariant()));
            }

            return await query.Select(r => r.Name).ToListAsync();
        }
        finally
        {
            if (shouldRestore)
            {
                if (originalTenantId > 0)
                {
                    _currentUserService.SetMockUser(originalUserId > 0 ? originalUserId : 1, originalTenantId);
                }
                else
                {
                    _currentUserService.ClearMockUser();
                }
            }
        }
    }

    /// <summary>
    /// Links are matched on both the user's id and the user's tenant. Roles that are missing,
    /// soft-deleted or inactive are filtered out, so the result lists only names the user can
    /// currently use.
    /// </summary>
    public async Task<List<string>> GetUserRolesAsync(User user)
    {
        return await _userRoleRepository.TableNoTracking
            .Where(ur => ur.UserId == user.Id && ur.TenantId == user.TenantId && !ur.IsDeleted)
            .Include(ur => ur.Role)
            .Where(ur => ur.Role != null && !ur.Role.IsDeleted && ur.Role.IsActive)
            .Select(ur => ur.Role!.Name)
            .ToListAsync();
    }

    public async Task<Role?> GetRoleAsync(string roleName, long tenantId)
    {
        // Save and mock current tenant if needed for EF Core Query filter bypass
        long originalTenantId = _currentUserService.TenantId;
        long originalUserId = _currentUserService.UserId;
        bool shouldRestore = false;

        // The tenant here is required, so the switch happens whenever it differs from the
        // caller's, and the query also pins r.TenantId.
        if (tenantId != originalTenantId)
        {
            _currentUserService.SetMockUser(originalUserId > 0 ? originalUserId : 1, tenantId);
            shouldRestore = true;
        }

        try
        {
            return await _roleRepository.TableNoTracking
                .Where(r => r.NormalizedName == roleName.ToUpperInvariant() && r.TenantId == tenantId && !r.IsDeleted)
                .FirstOrDefaultAsync();
        }
        finally
        {
            if (shouldRestore)
            {
                if (originalTenantId > 0)
                {
                    _currentUserService.SetMockUser(originalUserId > 0 ? originalUserId : 1, originalTenantId);
                }
                else
                {
                    _currentUserService.ClearMockUser();
                }
            }
        }
    }

    /// <summary>
    /// Role-by-id lookups ignore tenant, so callers such as AddToRoleAsync compare role.TenantId
    /// with the user's tenant themselves.
    /// </summary>
    public async Task<Role?> GetRoleAsync(long roleId)
    {
        return await _roleRepository.TableNoTracking
            .Where(r => r.Id == roleId && !r.IsDeleted)
            .FirstOrDefaultAsync();
    }

    public async Task<IdentityResult> AddToRoleAsync(User user, long roleId)
    {
        try
        {
            var role = await GetRoleAsync(roleId);
            // This rejects both a missing role and a role from another tenant with the same
            // InvalidRole code.
            if (role == null || role.TenantId != user.TenantId)
                return IdentityResult.Failed(new IdentityError { Code = "InvalidRole", Description = "Role not found or does not belong to the user's tenant." });

            // Only live links count as duplicates. A soft-deleted link is brought back instead of
            // adding a new one.
            var existing = await _userRoleRepository.TableNoTracking
                .Where(ur => ur.UserId == user.Id && ur.RoleId == roleId && ur.TenantId == user.TenantId && !ur.IsDeleted)
                .FirstOrDefaultAsync();

            if (existing != null)
                return IdentityResult.Failed(new IdentityError { Code = "DuplicateRole", Description = "User already has this role." });

            // This query has no IsDeleted condition. Because a live link was already ruled out
            // above, any row it returns is treated as a deleted link and flagged undeleted.
            var deletedUserRole = await _userRoleRepository.TableWithNoTrackingDeleted
                .Where(ur => ur.UserId == user.Id && ur.RoleId == roleId && ur.TenantId == user.TenantId)
                .FirstOrDefaultAsync();

            if (deletedUserRole != null)
            {
                deletedUserRole.IsDeleted = false;
                await _userRoleRepository.Update(deletedUserRole);
                return IdentityResult.Success;
            }

            // A new link stamps only CreatedDate. It has no Id of its own beyond the user, role
            // and tenant values.
            var userRole = new UserRole
            {
                UserId = user.Id,
                RoleId = roleId,
                TenantId = user.TenantId,
                CreatedDate = DateTime.UtcNow
            };

            await _userRoleRepository.Add(userRole);
            return IdentityResult.Success;
        }
        catch (Exception ex)
        {
            return IdentityResult.Failed(new IdentityError { Code = "AddToRoleError", Description = ex.Message });
        }
    }

    /// <summary>
    /// Removal is soft, so a later AddToRoleAsync for the same role reactivates this row instead of
    /// inserting a new one.
    /// </summary>
    public async Task<IdentityResult> RemoveFromRoleAsync(User user, long roleId)
    {
        try
        {
            var userRole = await _userRoleRepository.TableNoTracking
                .Where(ur => ur.UserId == user.Id && ur.RoleId == roleId && ur.TenantId == user.TenantId && !ur.IsDeleted)
                .FirstOrDefaultAsync();

            if (userRole == null)
                return IdentityResult.Failed(new IdentityError { Code = "RoleNotFound", Description = "User does not have this role." });

            userRole.IsDeleted = true;
            await _userRoleRepository.Update(userRole);
            return IdentityResult.Success;
        }
        catch (Exception ex)
        {
            return IdentityResult.Failed(new IdentityError { Code = "RemoveFromRoleError", Description = ex.Message });
        }
    }

    /// <summary>
    /// This makes the user's live role links equal roleIds. Example: live links to roles 1 and 2, a
    /// deleted link to 5, and roleIds [2, 5]. Link 1 is soft-deleted, link 2 is left alone and link
    /// 5 is reactivated. An empty list removes every link.
    /// </summary>
    public async Task<IdentityResult> UpdateUserRolesAsync(User user, List<long> roleIds)
    {
        try
        {
            // Get existing non-deleted roles
            var existingNonDeletedRoles = await _userRoleRepository.TableNoTracking
                .Where(ur => ur.UserId == user.Id && ur.TenantId == user.TenantId)
                .ToListAsync();

            // Get existing deleted roles to reactivate or avoid duplicate insertion errors
            var existingDeletedRoles = await _userRoleRepository.TableWithNoTrackingDeleted
                .Where(ur => ur.UserId == user.Id && ur.TenantId == user.TenantId)
                .ToListAsync();

            // Non-deleted rows come first in this list, so for a role present in both lists
            // FirstOrDefault below finds the live row and nothing is changed for it.
            var allExistingRoles = existingNonDeletedRoles.Concat(existingDeletedRoles).ToList();

            // 1. Soft-delete roles not in roleIds
            foreach (var existingUserRole in existingNonDeletedRoles)
            {
                if (!roleIds.Contains(existingUserRole.RoleId))
                {
                    // A new entity is built from the fetched row's user, role, tenant and creation
                    // fields, and records the current user as modifier when there is one.
                    var updatedUserRole = new UserRole
                    {
                        UserId = existingUserRole.UserId,
                        RoleId = existingUserRole.RoleId,
                        TenantId = existingUserRole.TenantId,
                        IsDeleted = true,
                        CreatedDate = existingUserRole.CreatedDate,
                        CreatedBy = existingUserRole.CreatedBy,
                        ModifiedDate = DateTime.UtcNow,
                        ModifiedBy = _currentUserService.UserId > 0 ? _currentUserService.UserId : null
                    };
                    await _userRoleRepository.Update(updatedUserRole);
                }
            }

            // 2. Insert or Reactivate roles that are in roleIds
            foreach (var roleId in roleIds)
            {
                var role = await GetRoleAsync(roleId);
                // Roles are validated one by one after the removals have already been saved. An
                // invalid id returns InvalidRole, while the earlier removals and any links handled
                // before it stay in place.
                if (role == null || role.TenantId != user.TenantId)
                    return IdentityResult.Failed(new IdentityError { Code = "InvalidRole", Description = "Role not found or does not belong to the user's tenant." });

                var existingUserRole = allExistingRoles.FirstOrDefault(ur => ur.RoleId == roleId);
                if (existingUserRole != null)
                {
                    // A matched link that is not deleted needs no write, which keeps roles already
                    // held unchanged.
                    if (existingUserRole.IsDeleted)
                    {
                        var reactivatedUserRole = new UserRole
                        {
                            UserId = existingUserRole.UserId,
                            RoleId = existingUserRole.RoleId,
                            TenantId = existingUserRole.TenantId,
                            IsDeleted = false,
                            CreatedDate = existingUserRole.CreatedDate,
                            CreatedBy = existingUserRole.CreatedBy,
                            ModifiedDate = DateTime.UtcNow,
                            ModifiedBy = _currentUserService.UserId > 0 ? _currentUserService.UserId : null
                        };
                        await _userRoleRepository.Update(reactivatedUserRole);
                    }
                }
                else
                {
                    var userRole = new UserRole
                    {
                        UserId = user.Id,
                        RoleId = roleId,
                        TenantId = user.TenantId,
                        CreatedDate = DateTime.UtcNow
                    };
                    await _userRoleRepository.Add(userRole);
                }
            }

            return IdentityResult.Success;
        }
        catch (Exception ex)
        {
            return IdentityResult.Failed(new IdentityError { Code = "UpdateUserRolesError", Description = ex.Message });
        }
    }
}
