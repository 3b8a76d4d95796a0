/*
 * Signs users in through external identity providers and keeps the link between a local user and
 * one external account. Each sign-in method checks the provider's token first. For ID tokens, that
 * means validating against the authority's discovery keys; for the access token, it means
 * exchanging it at the Graph endpoint for profile fields. The method then resolves a tenant, finds
 * the user by email in that tenant or creates one, and passes the user to the token generator. A
 * user record holds a single provider name and id, which linking overwrites and unlinking clears.
 * Errors from the network and token-parsing calls are not caught here.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http;
using System.Security.Claims;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;
using PribeVik.Application.Iam.Interfaces;
using PribeVik.Application.Common.Interfaces;
using PribeVik.Application.Ten.Interfaces;
using PribeVik.Application.Iam.Services.Accounts.Dto;
using PribeVik.Common.Models.Responses;
using PribeVik.Common.Models.Settings;
using PribeVik.Domain.Iam.Entities;

namespace PribeVik.Identity;

/// <summary>
/// Holds no state of its own beyond the injected services and the settings snapshot, so the public
/// methods can be called in any order.
/// </summary>
public class ExternalAuthService : IExternalAuthService
{
    private readonly IIdentityService _identityService;
    private readonly ITokenGenerator _tokenGenerator;
    private readonly ITenantService _tenantService;
    private readonly IRepository<User> _userRepository;
    private readonly ICurrentUserService _currentUserService;
    private readonly ILogger<ExternalAuthService> _logger;
    /// <summary>
    /// Read once from the options value at construction. It supplies the authorities, client ids
    /// and Graph base URL that the sign-in methods use.
    /// </summary>
    private readonly AppSettings _appSettings;

    public ExternalAuthService(
        IIdentityService identityService,
        ITokenGenerator tokenGenerator,
        ITenantService tenantService,
        IRepository<User> userRepository,
        ICurrentUserService currentUserService,
        ILogger<ExternalAuthService> logger,
        IOptions<AppSettings> appSettings)
    {
        _identityService = identityService;
        _tokenGenerator = tokenGenerator;
        _tenantService = tenantService;
        _userRepository = userRepository;
        _currentUserService = currentUserService;
        _logger = logger;
        _appSettings = appSettings.Value;
    }

    /// <summary>
    /// The optional domain is a tenant hint tried before the email's domain. An invalid token comes
    /// back from validation as an empty token, so it fails the email check below instead of
    /// throwing.
    /// </summary>
    public async Task<Response<AuthenticationResponseDto>> AuthenticateWithGoogleAsync(string idToken, string? domain = null)
    {
        _logger.LogInformation("AuthenticateWithGoogleAsync - Starting Google authentication");

        // Validate JWT token
        var jwtToken = await ValidateIdTokenAsync(idToken, _appSettings.GoogleAuthority, _appSettings.GoogleClientId);
        // Returns the first claim of the given type, or null. On the empty token from a failed
        // validation, it returns null for every type.
        string? Claim(string type) => jwtToken.Claims.FirstOrDefault(c => c.Type == type)?.Value;
        var email = Claim("email");

        // This one check rejects both a token that failed validation and a valid token that
        // carries no email claim.
        if (string.IsNullOrEmpty(email))
        {
            return new Response<AuthenticationResponseDto>
            {
                IsSuccess = false,
                Message = "Invalid Google token or missing email",
                Result = null
            };
        }

        // Resolve tenant
        var tenantId = await ResolveTenantFromDomainAsync(domain, email);

        // Find or create user
        var user = await FindOrCreateExternalUserAsync(
            email: email,
            firstName: Claim("given_name") ?? string.Empty,
            lastName: Claim("family_name") ?? string.Empty,
            provider: "Google",
            providerId: Claim("sub") ?? string.Empty,
            tenantId: tenantId,
            profileImage: Claim("picture"));

        // Null here means only that creating a new user failed. A found user is always returned.
        if (user == null)
        {
            return new Response<AuthenticationResponseDto>
            {
                IsSuccess = false,
                Message = "Failed to authenticate with Google",
                Result = null
            };
        }

        // Generate JWT tokens
        return await _tokenGenerator.GenerateUserToken(user);
    }

    /// <summary>
    /// The access token is sent in the query string. GetStringAsync throws on a non-success status,
    /// so a token the Graph API rejects surfaces as an exception, not as the error response below.
    /// </summary>
    public async Task<Response<AuthenticationResponseDto>> AuthenticateWithFacebookAsync(string accessToken, string? domain = null)
    {
        _logger.LogInformation("AuthenticateWithFacebookAsync - Starting Facebook authentication");

        // Call Facebook Graph API to validate token
        using var httpClient = new HttpClient();
        var response = await httpClient.GetStringAsync(
            $"{_appSettings.FacebookGraphUrl}/me?fields=id,name,email,first_name,last_name,picture&access_token={accessToken}");
        
        // Fields are matched by their JsonPropertyName attributes. Absent fields keep their
        // empty-string defaults, so a profile without an email yields an empty Email and fails the
        // next check.
        var fbUser = JsonSerializer.Deserialize<FacebookUserInfo>(response);

        if (fbUser == null || string.IsNullOrEmpty(fbUser.Email))
        {
            return new Response<AuthenticationResponseDto>
            {
                IsSuccess = false,
                Message = "Invalid Facebook token or missing email",
                Result = null
            };
        }

        // Resolve tenant
        var tenantId = await ResolveTenantFromDomainAsync(domain, fbUser.Email);

        // Find or create user
        var user = await FindOrCreateExternalUserAsync(
            email: fbUser.Email,
            firstName: fbUser.FirstName,
            lastName: fbUser.LastName,
            provider: "Facebook",
            providerId: fbUser.Id,
            tenantId: tenantId,
            profileImage: fbUser.Picture?.Data?.Url);

        if (user == null)
        {
            return new Response<AuthenticationResponseDto>
            {
                IsSuccess = false,
                Message = "Failed to authenticate with Facebook",
                Result = null
            };
        }

        // Generate JWT tokens
        return await _tokenGenerator.GenerateUserToken(user);
    }

    public async Task<Response<AuthenticationResponseDto>> AuthenticateWithMicrosoftAsync(string idToken, string? domain = null)
    {
        _logger.LogInformation("AuthenticateWithMicrosoftAsync - Starting Microsoft authentication");

        // Validate JWT token
        var jwtToken = await ValidateIdTokenAsync(idToken, _appSettings.MicrosoftAuthority, _appSettings.MicrosoftClientId);
        
        // The first claim of either type in the token's order wins. So preferred_username is used
        // whenever it precedes email, not only when email is missing.
        var email = jwtToken.Claims.FirstOrDefault(c => c.Type == "email" || c.Type == "preferred_username")?.Value;
        var name = jwtToken.Claims.FirstOrDefault(c => c.Type == "name")?.Value;
        // The provider id is oid or sub, again whichever appears first in the claim list.
        var microsoftUserId = jwtToken.Claims.FirstOrDefault(c => c.Type == "oid" || c.Type == "sub")?.Value;

        if (string.IsNullOrEmpty(email))
        {
            return new Response<AuthenticationResponseDto>
            {
                IsSuccess = false,
                Message = "Invalid Microsoft token or missing email",
                Result = null
            };
        }

        // Extract first and last name
        var nameParts = name?.Split(' ') ?? Array.Empty<string>();
        // The first space-separated word becomes the first name. A null name gives an empty array
        // and both names empty.
        var firstName = nameParts.Length > 0 ? nameParts[0] : string.Empty;
        // For "Ana Maria Lopez" the last name is "Maria Lopez", and a single word leaves it empty.
        // A double space keeps an empty part, so "Ana  Lopez" gives " Lopez".
        var lastName = nameParts.Length > 1 ? string.Join(" ", nameParts.Skip(1)) : string.Empty;

        // Resolve tenant
        var tenantId = await ResolveTenantFromDomainAsync(domain, email);

        // Find or create user
        var user = await FindOrCreateExternalUserAsync(
            email: email,
            firstName: firstName,
            lastName: lastName,
            provider: "Microsoft",
            providerId: microsoftUserId ?? string.Empty,
            tenantId: tenantId);

        if (user == null)
        {
            return new Response<AuthenticationResponseDto>
            {
                IsSuccess = false,
                Message = "Failed to authenticate with Microsoft",
                Result = null
            };
        }

        // Generate JWT tokens
        return await _tokenGenerator.GenerateUserToken(user);
    }

    /// <summary>
    /// Overwrites any provider already linked, since a user holds only one. The update result is
    /// not checked, so success is reported whenever the user exists.
    /// </summary>
    public async Task<Response<bool>> LinkExternalAccountAsync(long userId, string provider, string providerId)
    {
        _logger.LogInformation("LinkExternalAccountAsync - Linking {Provider} account to user {UserId}", provider, userId);

        var user = await _identityService.FindByIdAsync(userId);
        if (user == null)
        {
            return new Response<bool>
            {
                IsSuccess = false,
                Message = "User not found",
                Result = false
            };
        }

        user.ExternalProvider = provider;
        user.ExternalProviderId = providerId;

        await _identityService.UpdateUserAsync(user);

        return new Response<bool>
        {
            IsSuccess = true,
            Message = "External account linked successfully",
            Result = true
        };
    }

    /// <summary>
    /// Success is returned even when the provider does not match and nothing changes. The caller
    /// cannot tell the two cases apart.
    /// </summary>
    public async Task<Response<bool>> UnlinkExternalAccountAsync(long userId, string provider)
    {
        _logger.LogInformation("UnlinkExternalAccountAsync - Unlinking {Provider} account from user {UserId}", provider, userId);

        var user = await _identityService.FindByIdAsync(userId);
        if (user == null)
        {
            return new Response<bool>
            {
                IsSuccess = false,
                Message = "User not found",
                Result = false
            };
        }

        // Only unlink if the specified provider matches the user's linked provider
        if (user.ExternalProvider == provider)
        {
            user.ExternalProvider = null;
            user.ExternalProviderId = null;
            await _identityService.UpdateUserAsync(user);
        }

        return new Response<bool>
        {
            IsSuccess = true,
            Message = "External account unlinked successfully",
            Result = true
        };
    }

    // An ID token counts only if the authority's published keys signed it, as its issuer, for this
    // application; any other reads as a token without claims, which the callers refuse.
    private static async Task<JwtSecurityToken> ValidateIdTokenAsync(string idToken, string authority, string clientId)
    {
        var tokenHandler = new JwtSecurityTokenHandler();
        var configuration = await OpenIdConnectConfigurationRetriever.GetAsync($"{authority}/.well-known/openid-configuration",
            new HttpDocumentRetriever { RequireHttps = authority.StartsWith("https://") }, CancellationToken.None);
        // The token is parsed once without validation only to read tid. A string that is not a JWT
        // makes ReadJwtToken throw here, before validation runs.
        var result = await tokenHandler.ValidateTokenAsync(idToken, new TokenValidationParameters
        {
            // Microsoft's multi-tenant authorities name the signing tenant ("tid") in the issuer.
            ValidIssuer = configuration.Issuer.Replace("{tenantid}", tokenHandler.ReadJwtToken(idToken).Claims.FirstOrDefault(c => c.Type == "tid")?.Value),
            ValidAudience = clientId,
            IssuerSigningKeys = configuration.SigningKeys
        });
        // An invalid result maps to an empty token with no claims, which every caller treats as a
        // missing email.
        return result.IsValid ? (JwtSecurityToken)result.SecurityToken : new JwtSecurityToken();
    }

    /// <summary>
    /// Tenant order is the explicit domain, then the email's domain, then the current user's
    /// tenant, then tenant 1. A domain that matches no tenant falls through to the next step
    /// instead of failing.
    /// </summary>
    private async Task<long> ResolveTenantFromDomainAsync(string? domain, string email)
    {
        // 1. Try to get tenant by domain parameter
        if (!string.IsNullOrEmpty(domain))
        {
            // A lookup that fails or finds nothing is treated the same, and resolution moves to
            // the email domain.
            var domainResponse = await _tenantService.GetTenantByDomainAsync(domain);
            if (domainResponse.IsSuccess && domainResponse.Result != null)
            {
                return domainResponse.Result.Id;
            }
        }

        // 2. Try to get tenant by email domain
        var emailDomain = email?.Split('@').LastOrDefault();
        // Takes the text after the last @. An email without @ is looked up whole, and a trailing @
        // gives an empty string that skips this step.
        if (!string.IsNullOrEmpty(emailDomain))
        {
            var emailDomainResponse = await _tenantService.GetTenantByDomainAsync(emailDomain);
            if (emailDomainResponse.IsSuccess && emailDomainResponse.Result != null)
            {
                return emailDomainResponse.Result.Id;
            }
        }

        // 3. Default to current tenant from context or default tenant (1)
        return _currentUserService.TenantId > 0 ? _currentUserService.TenantId : 1;
    }

    /// <summary>
    /// Users are matched by email only within the resolved tenant. The same email under another
    /// tenant therefore produces a separate new user.
    /// </summary>
    private async Task<User?> FindOrCreateExternalUserAsync(
        string email,
        string firstName,
        string lastName,
        string provider,
        string providerId,
        long tenantId,
        string? profileImage = null)
    {
        // Try to find existing user by email
        var existingUser = await _identityService.FindByEmailAsync(email, tenantId);

        if (existingUser != null)
        {
            // Update external provider info if not already set
            if (string.IsNullOrEmpty(existingUser.ExternalProvider))
            {
                existingUser.ExternalProvider = provider;
                existingUser.ExternalProviderId = providerId;
                
                // An empty or missing image leaves the stored one in place instead of clearing it.
                if (!string.IsNullOrEmpty(profileImage))
                {
                    existingUser.ProfileImage = profileImage;
                }

                await _identityService.UpdateUserAsync(existingUser);
            }

            return existingUser;
        }

        // Create new user
        var newUser = new User
        {
            Email = email,
            UserName = email,
            NormalizedUserName = email.ToUpperInvariant(),
            NormalizedEmail = email.ToUpperInvariant(),
            EmailConfirmed = true, // External providers verify emails
            FirstName = firstName,
            LastName = lastName,
            ProfileImage = profileImage,
            ExternalProvider = provider,
            ExternalProviderId = providerId
        };
        newUser.TenantId = tenantId;
        // A fresh security stamp is set before creation. The password passed below is a new random
        // GUID that is not kept, so the account has no usable password.
        newUser.SecurityStamp = Guid.NewGuid().ToString();

        var result = await _identityService.CreateUserAsync(newUser, Guid.NewGuid().ToString());
        
        if (!result.Succeeded)
        {
            // All error descriptions are joined into one log entry. Returning null lets each
            // caller report its own provider-specific failure.
            _logger.LogError("Failed to create user: {Errors}", string.Join(", ", result.Errors.Select(e => e.Description)));
            return null;
        }

        // Assign default role (Employee)
        var employeeRole = await _identityService.GetRoleAsync("Employee", tenantId);
        if (employeeRole != null)
        {
            await _identityService.AddToRoleAsync(newUser, employeeRole.Id);
        }

        return newUser;
    }

    // Facebook API response models
    private class FacebookUserInfo
    {
        /// <summary>
        /// Non-null defaults keep unset fields as empty strings after deserialization.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; } = string.Empty;
        
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name { get; set; } = string.Empty;
        
        [System.Text.Json.Serialization.JsonPropertyName("email")]
        public string Email { get; set; } = string.Empty;
        
        [System.Text.Json.Serialization.JsonPropertyName("first_name")]
        public string FirstName { get; set; } = string.Empty;
        
        [System.Text.Json.Serialization.JsonPropertyName("last_name")]
        public string LastName { get; set; } = string.Empty;
        
        [System.Text.Json.Serialization.JsonPropertyName("picture")]
        public FacebookPicture? Picture { get; set; }
    }

    private class FacebookPicture
    {
        [System.Text.Json.Serialization.JsonPropertyName("data")]
        public FacebookPictureData? Data { get; set; }
    }

    private class FacebookPictureData
    {
        [System.Text.Json.Serialization.JsonPropertyName("url")]
        public string? Url { get; set; }
    }
}
