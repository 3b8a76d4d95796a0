/*
 * Registers the identity services and makes JWT bearer the default scheme for authenticating,
 * challenging and all other authentication operations. AddIdentityAuthorization adds the service
 * registrations and then calls InitializeJwtTokenParameters. That method binds the JwtSettings
 * section both as options and as an object read right away to build the symmetric signing key.
 * Token validation checks the signature and lifetime with zero clock skew, but not the issuer or
 * audience. Event handlers let requests under /hub pass the token in the access_token query
 * string, and log failures and validations on those paths.
 */
using PribeVik.Application.Iam.Interfaces;
using PribeVik.Common.Models.Settings;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using System.Security.Claims;
using System.Text;

namespace PribeVik.Identity;

public static class DependencyInjection
{
    public static IServiceCollection AddIdentityAuthorization(this IServiceCollection services, IConfiguration configuration)
    {
        // The hasher is a singleton; the other services are transient, so each resolution gets a
        // new instance.
        services.AddSingleton<IPasswordHasher, PasswordHasher>();
        services.AddTransient<IIdentityService, IdentityService>();
        services.AddTransient<ITokenGenerator, TokenGenerator>();
        services.AddTransient<IExternalAuthService, ExternalAuthService>();
        services.AddTransient<ITenantSwitchService, TenantSwitchService>();

        InitializeJwtTokenParameters(services, configuration);

        return services;
    }

    private static void InitializeJwtTokenParameters(IServiceCollection services, IConfiguration configuration)
    {
        var jwtSettingsSection = configuration.GetSection("JwtSettings");
        services.Configure<JwtSettings>(jwtSettingsSection);

        // Read here rather than through options because the signing key must exist when the
        // validation parameters are built; a missing section makes jwtSettings null, and the
        // dereference below then throws at startup.
        var jwtSettings = jwtSettingsSection.Get<JwtSettings>();

        // RequireExpirationTime false lets tokens without exp through, while ValidateLifetime with
        // zero ClockSkew rejects a token the moment its exp passes, instead of after the default
        // five-minute grace.
        var tokenValidationParameters = new TokenValidationParameters
        {
            IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwtSettings!.Secret)),
            ValidateIssuerSigningKey = true,
            ValidateIssuer = false,
            ValidateAudience = false,
            RequireExpirationTime = false,
            ValidateLifetime = true,
            ClockSkew = TimeSpan.Zero
        };

        services.AddAuthentication(x =>
        {
            x.DefaultAuthenticateScheme = JwtBearerDefaults.AuthenticationScheme;
            x.DefaultChallengeScheme = JwtBearerDefaults.AuthenticationScheme;
            x.DefaultScheme = JwtBearerDefaults.AuthenticationScheme;
        }).AddJwtBearer(x =>
        {
            // Keeps the raw token in the authentication properties so it can be read back after
            // authentication.
            x.SaveToken = true;
            x.RequireHttpsMetadata = false; // Set to true in production
            x.TokenValidationParameters = tokenValidationParameters;
            x.Events = new JwtBearerEvents
            {
                OnMessageReceived = context =>
                {
                    var path = context.HttpContext.Request.Path;
                    var logger = context.HttpContext.RequestServices.GetService<Microsoft.Extensions.Logging.ILogger<JwtBearerEvents>>();
                    
                    // 如果是 SignalR 请求，尝试从 query string 中提取 token
                    if (path.StartsWithSegments("/hub"))
                    {
                        // Browser WebSocket and server-sent-event clients cannot set an
                        // Authorization header, so hub clients send the token as a query
                        // parameter; assigning context.Token makes the handler validate it instead
                        // of looking at the header.
                        var accessToken = context.Request.Query["access_token"];
                        // An absent or empty parameter leaves context.Token unset, so the handler
                        // falls back to the Authorization header.
                        if (!string.IsNullOrEmpty(accessToken))
                        {
                            context.Token = accessToken;
                            logger?.LogDebug("JWT token extracted from query string for SignalR connection");
                        }
                    }
                    return Task.CompletedTask;
                },
                OnAuthenticationFailed = context =>
                {
                    var logger = context.HttpContext.RequestServices.GetService<Microsoft.Extensions.Logging.ILogger<JwtBearerEvents>>();
                    var path = context.HttpContext.Request.Path;
                    // Logged only for hub paths and only when a logger is resolvable; on other
                    // paths nothing is logged and the handler continues to its normal failure
                    // result.
                    if (path.StartsWithSegments("/hub") && logger != null)
                    {
                        logger.LogWarning("JWT authentication failed for SignalR connection. Path: {path}, Error: {error}", 
                            path, context.Exception?.Message);
                    }
                    return Task.CompletedTask;
                },
                OnTokenValidated = context =>
                {
                    var logger = context.HttpContext.RequestServices.GetService<Microsoft.Extensions.Logging.ILogger<JwtBearerEvents>>();
                    // Read only for the log line; the principal itself is not changed.
                    var userId = context.Principal?.FindFirst(ClaimTypes.NameIdentifier)?.Value;
                    var path = context.HttpContext.Request.Path;
                    if (path.StartsWithSegments("/hub") && logger != null)
                    {
                        logger.LogInformation("JWT token validated for SignalR. UserId: {userId}, Path: {path}", userId, path);
                    }
                    return Task.CompletedTask;
                }
            };
        });
    }
}
