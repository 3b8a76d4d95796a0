using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using PribeVik.Application.Common.Interfaces;
using PribeVik.Application.Iam.Interfaces;
using PribeVik.Domain.Iam.Entities;
using PribeVik.Domain.Ten.Entities;

namespace PribeVik.Tests;

/// <summary>
/// The real program, built once for all tests with its own registrations, against the stand-ins
/// that stubs/start.sh starts. Rows are made with fresh names, so runs never collide.
/// </summary>
public static class TestHost
{
    public const string FacebookGraphUrl = "http://127.0.0.1:4010";
    public const string OpenIdUrl = "http://127.0.0.1:4011";

    public static readonly WebApplicationFactory<Program> Factory = Start();

    // Started inside the type initializer, which runs once: test classes run in parallel, and the
    // factory's own lazy start is not thread-safe (two hosts would each run a Hangfire server).
    private static WebApplicationFactory<Program> Start()
    {
        var factory = new WebApplicationFactory<Program>()
            .WithWebHostBuilder(b => b.UseSetting("AppSettings:FacebookGraphUrl", FacebookGraphUrl)
                .UseSetting("AppSettings:GoogleAuthority", OpenIdUrl + "/google").UseSetting("AppSettings:GoogleClientId", "pribevik-google")
                .UseSetting("AppSettings:MicrosoftAuthority", OpenIdUrl + "/microsoft").UseSetting("AppSettings:MicrosoftClientId", "pribevik-microsoft"));
        _ = factory.Server;
        return factory;
    }

    public static string Unique(string prefix) => $"{prefix}{Guid.NewGuid():N}"[..(prefix.Length + 12)];

    /// <summary>A scope whose current user is the given user and tenant.</summary>
    public static AsyncServiceScope Scope(long tenantId = 1, long userId = 1)
    {
        var scope = Factory.Services.CreateAsyncScope();
        scope.ServiceProvider.GetRequiredService<ICurrentUserService>().SetMockUser(userId, tenantId);
        return scope;
    }

    public static T Get<T>(this AsyncServiceScope scope) where T : notnull => scope.ServiceProvider.GetRequiredService<T>();

    public static async Task<Tenant> NewTenantAsync(bool active = true, bool deleted = false)
    {
        await using var scope = Scope();
        var name = Unique("tenant");
        var tenant = new Tenant { Name = name, PrimaryDomain = name + ".test", IsActive = active, IsDeleted = deleted };
        await scope.Get<IRepository<Tenant>>().Add(tenant);
        return tenant;
    }

    public static async Task<User> NewUserAsync(long tenantId, string? email = null, string password = "Secret-123", params string[] roles)
    {
        await using var scope = Scope(tenantId);
        var identity = scope.Get<IIdentityService>();
        var user = new User { Email = email ?? Unique("user") + "@people.test", UserName = Unique("name"), FirstName = "Test", LastName = "Person", TenantId = tenantId };
        Assert.True((await identity.CreateUserAsync(user, password)).Succeeded);
        foreach (var role in roles)
        {
            if (await identity.GetRoleAsync(role, tenantId) == null) await identity.CreateRoleAsync(role, tenantId);
            Assert.True((await identity.AddToRoleAsync(user, (await identity.GetRoleAsync(role, tenantId))!.Id)).Succeeded);
        }
        return user;
    }
}
