namespace PribeVik.Application.Iam.Services.Accounts.Dto;

/// <summary>
/// A signed-in user's token, e-mail and roles.
/// </summary>
public class AuthenticationResponseDto
{
    public string Email { get; set; } = string.Empty;
    public string Token { get; set; } = string.Empty;
    public List<string> Roles { get; set; } = new();
}
