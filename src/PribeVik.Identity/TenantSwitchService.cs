/*
 * Decides whether a user may move to another tenant, issues a signed token for that tenant, and
 * lists the tenants a user can reach. A user's account in a tenant is found by email: a
 * non-deleted User row with the same Email and that TenantId counts, and only tenants that are
 * active and not deleted qualify. Holders of the SuperAdministrator role, compared by name
 * ignoring case, skip the account requirement. SwitchTenantAsync runs CanSwitchTenantAsync first,
 * creates a missing account for a super admin, and then hands the target-tenant user to
 * ITokenGenerator. Each public method catches exceptions and reports failure in a Response instead
 * of throwing.
 */
using PribeVik.Application.Common.Interfaces;
using PribeVik.Application.Iam.Interfaces;
using PribeVik.Common.Models.Responses;
using PribeVik.Domain.Iam.Entities;
using PribeVik.Domain.Ten.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PribeVik.Common.Enums;
using PribeVik.Common.Helpers;

namespace PribeVik.Identity;

/// <summary>
/// Service for handling tenant switching logic for super administrators.
/// Generates tokens on-demand when user requests to switch tenants.
/// </summary>
public class TenantSwitchService : ITenantSwitchService
{
    /// <summary>
    /// Queried without tracking to find a user's rows in other tenants by matching email.
    /// </summary>
    private readonly IRepository<User> _userRepository;
    /// <summary>
    /// Queried without tracking to check that a tenant exists, is active and is not deleted.
    /// </summary>
    private readonly IRepository<Tenant> _tenantRepository;
    /// <summary>
    /// Supplies user lookup by id, role names, role lookup per tenant, account creation and role
    /// assignment.
    /// </summary>
    private readonly IIdentityService _identityService;
    private readonly ITokenGenerator _tokenGenerator;
    private readonly ILogger<TenantSwitchService> _logger;

    public TenantSwitchService(
        IRepository<User> userRepository,
        IRepository<Tenant> tenantRepository,
        IIdentityService identityService,
        ITokenGenerator tokenGenerator,
        ILogger<TenantSwitchService> logger)
    {
        _userRepository = userRepository;
        _tenantRepository = tenantRepository;
        _identityService = identityService;
        _tokenGenerator = tokenGenerator;
        _logger = logger;
    }

    /// <summary>
    /// Checks if a user can switch to a specific tenant.
    /// </summary>
    public async Task<Response<bool>> CanSwitchTenantAsync(
        long userId,
        long targetTenantId)
    {
        _logger.LogInformation("{LogKey} - Checking if user {UserId} can switch to tenant {TargetTenantId}", nameof(CanSwitchTenantAsync), userId, targetTenantId);

        try
        {
            var user = await _identityService.FindByIdAsync(userId);
            // On every failure path Result is false along with IsSuccess, so a caller may test
            // either flag.
            if (user is null)
            {
                return new Response<bool>
                {
                    IsSuccess = false,
                    Message = "User not found",
                    Result = false
                };
            }

            // A tenant that exists but is inactive or soft-deleted gets the same answer as one
            // that does not exist.
            var targetTenant = await _tenantRepository.TableNoTracking
                .Where(t => t.Id == targetTenantId && !t.IsDeleted && t.IsActive)
                .FirstOrDefaultAsync();
            
            if (targetTenant is null)
            {
                return new Response<bool>
                {
                    IsSuccess = false,
                    Message = "Target tenant not found or inactive",
                    Result = false
                };
            }

            // Check if user is super admin (can switch to any tenant)
            var userRoles = await _identityService.GetUserRolesAsync(user);
            // Role names are compared with the enum's description text ignoring case; a super
            // admin passes even without an account in the target tenant, and SwitchTenantAsync
            // then creates one.
            var isSuperAdmin = userRoles.Contains(RolesEnum.SuperAdministrator.DescriptionAttr(), StringComparer.OrdinalIgnoreCase);
            
            if (isSuperAdmin)
            {
                return new Response<bool>
                {
                    IsSuccess = true,
                    Message = "User is a super admin and can switch to any tenant",
                    Result = true
                };
            }

            // Check if user has an account in target tenant
            var userInTargetTenant = await _userRepository.TableNoTracking
                .Where(u => u.Email == user.Email && u.TenantId == targetTenantId && !u.IsDeleted)
                .FirstOrDefaultAsync();
            
            // The match uses only Email and TenantId, so the row found here is a separate User
            // with its own Id, not the row for userId.
            if (userInTargetTenant is null)
            {
                return new Response<bool>
                {
                    IsSuccess = false,
                    Message = "User does not have an account in the target tenant",
                    Result = false
                };
            }

            return new Response<bool>
            {
                IsSuccess = true,
                Message = "User can switch to target tenant",
                Result = true
            };
        }
        catch (Exception ex)
        {
            // Exceptions do not propagate; the error text, including ex.Message, is returned to
            // the caller in the response.
            _logger.LogError(ex, "{LogKey} - Error checking tenant switch permission", nameof(CanSwitchTenantAsync));
            return new Response<bool>
            {
                IsSuccess = false,
                Message = $"Error checking tenant switch permission: {ex.Message}",
                Result = false
            };
        }
    }

    /// <summary>
    /// Generates a new access token for switching to a different tenant.
    /// </summary>
    public async Task<Response<string>> SwitchTenantAsync(
        long userId,
        long targetTenantId)
    {
        _logger.LogInformation("{LogKey} - User {UserId} switching to tenant {TargetTenantId}",
            nameof(SwitchTenantAsync), userId, targetTenantId);

        try
        {
            // Check if user can switch
            var canSwitchResult = await CanSwitchTenantAsync(userId, targetTenantId);
            // Both flags are tested, so either an error inside the check or a plain denial stops
            // the switch, and the check's message is passed on.
            if (!canSwitchResult.IsSuccess || !canSwitchResult.Result)
            {
                return new Response<string>
                {
                    IsSuccess = false,
                    Message = canSwitchResult.Message ?? "Cannot switch to target tenant",
                    Result = null
                };
            }

            // The user is loaded again because CanSwitchTenantAsync returns only a flag, not the
            // entity.
            var user = await _identityService.FindByIdAsync(userId);
            if (user is null)
            {
                return new Response<string>
                {
                    IsSuccess = false,
                    Message = "User not found",
                    Result = null
                };
            }

            // Find the user in the target tenant
            var userInTargetTenant = await _userRepository.TableNoTracking
                .Where(u => u.Email == user.Email && u.TenantId == targetTenantId && !u.IsDeleted)
                .FirstOrDefaultAsync();
            
            // CanSwitchTenantAsync already turns away users who lack an account here and are not
            // super admins, so for them this branch is reached only if data changed between the
            // two calls; for a super admin it is the normal path on a first visit to a tenant.
            if (userInTargetTenant is null)
            {
                // Check if user is super admin
                var userRoles = await _identityService.GetUserRolesAsync(user);
                var isSuperAdmin = userRoles.Contains(RolesEnum.SuperAdministrator.DescriptionAttr(), StringComparer.OrdinalIgnoreCase);
                
                // The new account copies email and names, uses the email as the user name with
                // upper-invariant normalized forms, is marked email-confirmed, and gets a fresh
                // security stamp; its password is a random GUID string that is neither returned
                // nor logged.
                if (isSuperAdmin)
                {
                    // Create user in target tenant for super admin
                    var newUserInTargetTenant = new User
                    {
                        Email = user.Email,
                        UserName = user.Email,
                        NormalizedUserName = user.Email!.ToUpperInvariant(),
                        NormalizedEmail = user.Email.ToUpperInvariant(),
                        EmailConfirmed = true,
                        FirstName = user.FirstName,
                        LastName = user.LastName,
                        TenantId = targetTenantId,
                        SecurityStamp = Guid.NewGuid().ToString()
                    };

                    // Password will be set to a random one, user should reset it if needed
                    var password = Guid.NewGuid().ToString();
                    await _identityService.CreateUserAsync(newUserInTargetTenant, password);
                    
                    // Add SuperAdministrator role
                    var superAdminRole = await _identityService.GetRoleAsync(RolesEnum.SuperAdministrator.DescriptionAttr(), targetTenantId);
                    // The role is looked up within the target tenant; if that tenant has no such
                    // role, the account is created without it.
                    if (superAdminRole is not null)
                    {
                        await _identityService.AddToRoleAsync(newUserInTargetTenant, superAdminRole.Id);
                    }
                    
                    // From here on, the token is built for the account in the target tenant rather
                    // than for the row behind userId.
                    userInTargetTenant = newUserInTargetTenant;
                }
                else
                {
                    return new Response<string>
                    {
                        IsSuccess = false,
                        Message = "User account not found in target tenant",
                        Result = null
                    };
                }
            }

            // Generate a new access token for the target tenant
            var result = await _tokenGenerator.GenerateUserToken(userInTargetTenant);

            _logger.LogInformation("{LogKey} - Successfully switched user {UserId} to tenant {TargetTenantId}",
                nameof(SwitchTenantAsync), userId, targetTenantId);

            // Only the JWT string is returned; the email and roles in the generator's DTO are
            // dropped.
            return new Response<string>
            {
                IsSuccess = true,
                Message = "Successfully switched to target tenant",
                Result = result.Result.Token
            };
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "{LogKey} - Error switching tenant", nameof(SwitchTenantAsync));
            return new Response<string>
            {
                IsSuccess = false,
                Message = $"Error switching tenant: {ex.Message}",
                Result = null
            };
        }
    }

    /// <summary>
    /// Gets the list of tenants a user can access.
    /// </summary>
    public async Task<Response<List<long>>> GetAccessibleTenantsAsync(long userId)
    {
        _logger.LogInformation("{LogKey} - Getting accessible tenants for user {UserId}", nameof(GetAccessibleTenantsAsync), userId);

        try
        {
            var user = await _identityService.FindByIdAsync(userId);
            if (user is null)
            {
                return new Response<List<long>>
                {
                    IsSuccess = false,
                    Message = "User not found",
                    Result = []
                };
            }

            // Check if user is super admin
            var userRoles = await _identityService.GetUserRolesAsync(user);
            var isSuperAdmin = userRoles.Contains(RolesEnum.SuperAdministrator.DescriptionAttr(), StringComparer.OrdinalIgnoreCase);
            
            List<long> accessibleTenants;
            
            // Super admins get every active, non-deleted tenant, whether or not they hold an
            // account in it.
            if (isSuperAdmin)
            {
                // Super admin can access all active tenants
                accessibleTenants = await _tenantRepository.TableNoTracking
                    .Where(t => !t.IsDeleted && t.IsActive)
                    .Select(t => t.Id)
                    .ToListAsync();
            }
            else
            {
                // Regular user can only access tenants where they have an account with the same email
                accessibleTenants = await _userRepository.TableNoTracking
                    .Where(u => u.Email == user.Email && !u.IsDeleted)
                    .Select(u => u.TenantId)
                    .Distinct()
                    .ToListAsync();
                
                // Filter to only active tenants
                var activeTenantIds = await _tenantRepository.TableNoTracking
                    .Where(t => !t.IsDeleted && t.IsActive)
                    .Select(t => t.Id)
                    .ToListAsync();
                
                // All active tenant IDs are loaded and intersected in memory. For example,
                // accounts in tenants 1, 3 and 7 with active tenants 1, 2 and 3 yield [1, 3].
                accessibleTenants = accessibleTenants
                    .Where(t => activeTenantIds.Contains(t))
                    .ToList();
            }

            return new Response<List<long>>
            {
                IsSuccess = true,
                Message = "Accessible tenants retrieved successfully",
                Result = accessibleTenants
            };
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "{LogKey} - Error getting accessible tenants", nameof(GetAccessibleTenantsAsync));
            // Failures return an empty list rather than null, so callers can iterate Result
            // without a null check.
            return new Response<List<long>>
            {
                IsSuccess = false,
                Message = $"Error getting accessible tenants: {ex.Message}",
                Result = []
            };
        }
    }
}
