/*
 * Contract for signing in with a Google, Facebook or Microsoft token, with an optional domain, and
 * for linking or unlinking an external provider on a user.
 */
using PribeVik.Application.Iam.Services.Accounts.Dto;
using PribeVik.Common.Models.Responses;

namespace PribeVik.Application.Iam.Interfaces;

public interface IExternalAuthService
{
    Task<Response<AuthenticationResponseDto>> AuthenticateWithGoogleAsync(string idToken, string? domain = null);

    /// <summary>
    /// Facebook takes an access token, while Google and Microsoft take an ID token.
    /// </summary>
    Task<Response<AuthenticationResponseDto>> AuthenticateWithFacebookAsync(string accessToken, string? domain = null);

    Task<Response<AuthenticationResponseDto>> AuthenticateWithMicrosoftAsync(string idToken, string? domain = null);

    Task<Response<bool>> LinkExternalAccountAsync(long userId, string provider, string providerId);

    Task<Response<bool>> UnlinkExternalAccountAsync(long userId, string provider);
}
