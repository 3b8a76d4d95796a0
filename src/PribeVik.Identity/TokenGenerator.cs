/*
 * Builds a JWT for one user row that carries its id, user name, email, tenant id and role names,
 * valid for 90 days from issue and signed with HMAC-SHA256 using the configured secret. The token
 * is returned together with the email and roles in a success response.
 */
using PribeVik.Application.Iam.Interfaces;
using PribeVik.Application.Iam.Services.Accounts.Dto;
using PribeVik.Common.Models.Responses;
using PribeVik.Common.Models.Settings;
using PribeVik.Domain.Iam.Entities;
using Microsoft.Extensions.Options;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Microsoft.IdentityModel.Tokens;

namespace PribeVik.Identity;

/// <summary>
/// Token generation service implementation.
/// </summary>
public class TokenGenerator(IOptions<JwtSettings> jwtSettings, IIdentityService identityService) : ITokenGenerator
{
    /// <summary>
    /// Settings are read once, when the generator is constructed.
    /// </summary>
    private readonly JwtSettings _jwtSettings = jwtSettings.Value;
    private readonly IIdentityService _identityService = identityService;

    /// <summary>
    /// Generates a token for a user.
    /// </summary>
    public async Task<Response<AuthenticationResponseDto>> GenerateUserToken(User user)
    {
        var tokenHandler = new JwtSecurityTokenHandler();
        // The secret's characters are encoded as ASCII bytes, one byte per character, and those
        // bytes form the symmetric signing key.
        var key = Encoding.ASCII.GetBytes(_jwtSettings.Secret);
        // Roles are fetched once and used for both the role claims and the response DTO.
        var roles = await _identityService.GetUserRolesAsync(user);

        // The tenant id is written twice, as the Sid claim and as a custom TenantId claim; jti
        // gets a new GUID, so every call produces a distinct token even for the same user.
        var claims =
            new List<Claim>
            {
                new(ClaimTypes.NameIdentifier, user.Id.ToString()),
                new(JwtRegisteredClaimNames.Name, user.UserName!),
                new(JwtRegisteredClaimNames.Email, user.Email!),
                new("jti", Guid.NewGuid().ToString()),
                new(ClaimTypes.Sid, user.TenantId.ToString()),
                new("TenantId", user.TenantId.ToString())
            };

        // Add user roles as claims
        foreach (var role in roles)
            claims.Add(new Claim(ClaimTypes.Role, role));

        // Create a token descriptor.
        var tokenDescriptor = new SecurityTokenDescriptor
        {
            Subject = new ClaimsIdentity(claims),
            Expires = DateTime.UtcNow.AddDays(90),
            SigningCredentials =
                new SigningCredentials(
                    new SymmetricSecurityKey(key),
                    SecurityAlgorithms.HmacSha256Signature)
        };

        // Create a token.
        var token = tokenHandler.CreateToken(tokenDescriptor);
        // The success flag and message are fixed; this method never builds a failure response, so
        // errors from role lookup or signing surface as exceptions to the caller.
        return new Response<AuthenticationResponseDto>()
        {
            IsSuccess = true,
            Message = "Login successful. You are now logged in.",
            Result = new AuthenticationResponseDto
            {
                Email = user.Email!,
                Token = tokenHandler.WriteToken(token),
                Roles = roles,
            }
        };
    }
}
