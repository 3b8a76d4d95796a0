/*
 * Resolves the current request's user and tenant IDs from the HTTP context's claims, with an
 * in-memory override that takes precedence. The constructor reads the tenant claim once and stores
 * it in the override tenant field, falling back to 1. It may also replace an authenticated
 * principal that lacks a NameIdentifier with one whose NameIdentifier is "1". The property getters
 * check the override fields first and read claims or HttpContext.Items only when no override is
 * set. SetMockUser and ClearMockUser set or reset both override fields together.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using PribeVik.Application.Iam.Interfaces;
using Microsoft.AspNetCore.Http;

namespace PribeVik.Identity;

public class CurrentUserService : ICurrentUserService
{
    private readonly IHttpContextAccessor _httpContextAccessor;
    private long? _mockUserId;
    private long? _mockTenantId;

    public CurrentUserService(IHttpContextAccessor httpContextAccessor)
    {
        _httpContextAccessor = httpContextAccessor;
        // SaaS 识别优先级：
        // 1. JWT Claims: 'TenantId'
        // 2. JWT Claims: Sid
        // 3. JWT Claims: 'sid' / 'tenantid'
        // 4. 缺省租户 ('1')
        var tenantId = _httpContextAccessor.HttpContext?.User?.FindFirstValue("TenantId")
                       ?? _httpContextAccessor.HttpContext?.User?.FindFirstValue(ClaimTypes.Sid)
                       ?? _httpContextAccessor.HttpContext?.User?.FindFirstValue("sid")
                       ?? _httpContextAccessor.HttpContext?.User?.FindFirstValue("tenantid");

        // TryParse also fails on null, so a missing claim or HttpContext gives tenant 1; for
        // example, claim "42" gives 42 and "abc" gives 1.
        if (long.TryParse(tenantId, out var tId))
        {
            _mockTenantId = tId;
        }
        else
        {
            _mockTenantId = 1; // 默认回退
        }

        // 已认证但没有用户标识时，注入一个默认的测试账户（用于 Basic 认证跳过 JWT 的场景）；匿名请求保持匿名
        if (httpContextAccessor.HttpContext != null)
        {
            var currentUserId = _httpContextAccessor.HttpContext?.User?.FindFirstValue(ClaimTypes.NameIdentifier);
            // Only an authenticated principal with a blank NameIdentifier is replaced; anonymous
            // principals are left as they are, so IsAuthenticated stays false for them.
            if (string.IsNullOrWhiteSpace(currentUserId) && httpContextAccessor.HttpContext.User.Identity?.IsAuthenticated == true)
            {
                var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.NameIdentifier, "1") }, "BasicAuthentication");
                // The new principal carries only the NameIdentifier claim, so role and tenant
                // claims of the replaced principal are gone for later readers such as RoleName;
                // the tenant was already captured above.
                httpContextAccessor.HttpContext.User = new ClaimsPrincipal(identity);
            }
        }
    }

    /// <summary>
    /// Feeds IsAuthenticated; an override user ID wins over the claim.
    /// </summary>
    private string? UserIdentifier => _mockUserId?.ToString() ?? _httpContextAccessor.HttpContext?.User?.FindFirstValue(ClaimTypes.NameIdentifier);

    public long UserId
    {
        get
        {
            // 支持 Mock 用户 ID
            if (_mockUserId.HasValue) return _mockUserId.Value;

            var id = _httpContextAccessor.HttpContext?.User?.FindFirstValue(ClaimTypes.NameIdentifier);
            if (string.IsNullOrWhiteSpace(id)) return 0;

            // Missing, blank or non-numeric identifiers all map to 0 instead of throwing.
            return long.TryParse(id, out var result) ? result : 0;
        }
    }

    public long TenantId
    {
        get
        {
            // 支持 Mock 租户 ID
            if (_mockTenantId.HasValue) return _mockTenantId.Value;

            // Reached only after ClearMockUser, because the constructor always sets the tenant
            // override; the Items entry counts only if it holds a boxed long, so an int or string
            // there is skipped.
            if (_httpContextAccessor.HttpContext?.Items.TryGetValue("TenantId", out var tidObj) == true && tidObj is long tid)
            {
                return tid;
            }

            // Same claim order as the constructor, but here a missing or unparsable value yields 0
            // instead of 1.
            var id = _httpContextAccessor.HttpContext?.User?.FindFirstValue("TenantId")
                     ?? _httpContextAccessor.HttpContext?.User?.FindFirstValue(ClaimTypes.Sid)
                     ?? _httpContextAccessor.HttpContext?.User?.FindFirstValue("sid")
                     ?? _httpContextAccessor.HttpContext?.User?.FindFirstValue("tenantid");

            if (string.IsNullOrWhiteSpace(id)) return 0;
            return long.TryParse(id, out var result) ? result : 0;
        }
    }

    /// <summary>
    /// True whenever a user override is set or the NameIdentifier claim is non-empty, even a
    /// non-numeric one for which UserId returns 0.
    /// </summary>
    public bool IsAuthenticated => !string.IsNullOrEmpty(UserIdentifier);


    public string? RoleName => _httpContextAccessor.HttpContext?.User?.FindFirstValue(ClaimTypes.Role);
    /// <summary>
    /// Overrides both IDs until ClearMockUser; UserId, TenantId and IsAuthenticated read these
    /// fields before any claim.
    /// </summary>
    public void SetMockUser(long userId, long tenantId)
    {
        _mockUserId = userId;
        _mockTenantId = tenantId;
    }
    public void ClearMockUser() { _mockUserId = null; _mockTenantId = null; }
}
