/*
 * Exercises IExternalAuthService for Google, Microsoft and Facebook sign-in plus account linking.
 * IdTokenAsync has the OpenID endpoint at TestHost.OpenIdUrl issue an ID token holding the given
 * claims, the service exchanges it for the application's own JWT, and SignedInUserAsync reads the
 * user id out of that JWT and loads the user through IIdentityService so stored fields can be
 * checked. Tenants, users and emails are made unique per test.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http.Json;
using System.Security.Claims;
using PribeVik.Application.Iam.Interfaces;
using PribeVik.Domain.Iam.Entities;

namespace PribeVik.Tests;

public class ExternalAuthTests
{
    /// <summary>
    /// One client is shared by every test in the class instead of one per call.
    /// </summary>
    private static readonly HttpClient Http = new();

    /// <summary>An ID token that the sign-in stand-in signs for the provider's client id.</summary>
    private static async Task<string> IdTokenAsync(string provider, params (string Type, string Value)[] claims)
    {
        var body = claims.ToDictionary(c => c.Type, c => c.Value);
        // Set after the caller's claims, so the audience is always the provider's client id
        // whatever claims were passed.
        body["aud"] = "pribevik-" + provider;
        using var response = await Http.PostAsJsonAsync($"{TestHost.OpenIdUrl}/{provider}/token", body);
        return (await response.Content.ReadFromJsonAsync<Dictionary<string, string>>())!["id_token"];
    }

    private static async Task<User> SignedInUserAsync(IIdentityService identity, string token)
    {
        // The JWT is only read, not validated; Single throws if the nameid claim is missing or
        // repeated.
        var id = new JwtSecurityTokenHandler().ReadJwtToken(token).Claims.Single(c => c.Type == "nameid").Value;
        return (await identity.FindByIdAsync(long.Parse(id)))!;
    }

    [Fact]
    public async Task Google_creates_the_user_in_the_tenant_of_the_domain_given_then_finds_it_again()
    {
        var tenant = await TestHost.NewTenantAsync();
        await using var scope = TestHost.Scope();
        var identity = scope.Get<IIdentityService>();
        // The first sign-in is expected to give the new user this role, so it must exist in the
        // tenant beforehand.
        await identity.CreateRoleAsync("Employee", tenant.Id);
        var email = TestHost.Unique("g") + "@gmail.test";
        var idToken = await IdTokenAsync("google", ("email", email), ("given_name", "Grace"), ("family_name", "Hopper"), ("sub", "g-42"), ("picture", "https://img.test/g.png"));

        // The domain argument picks the tenant the new user is created in.
        var first = await scope.Get<IExternalAuthService>().AuthenticateWithGoogleAsync(idToken, tenant.PrimaryDomain);
        Assert.True(first.IsSuccess);
        Assert.Equal(["Employee"], first.Result!.Roles);
        var user = await SignedInUserAsync(identity, first.Result.Token);
        Assert.Equal((email, tenant.Id, "Google", "g-42", true, "Grace", "https://img.test/g.png"),
            (user.Email, user.TenantId, user.ExternalProvider, user.ExternalProviderId, user.EmailConfirmed, user.FirstName, user.ProfileImage));

        // Reusing the same token must return the user made on the first call, not a second
        // account.
        var again = await scope.Get<IExternalAuthService>().AuthenticateWithGoogleAsync(idToken, tenant.PrimaryDomain);
        Assert.Equal(user.Id, (await SignedInUserAsync(identity, again.Result!.Token)).Id);
    }

    [Fact]
    public async Task Microsoft_finds_the_tenant_from_the_email_domain_and_links_an_existing_user()
    {
        var tenant = await TestHost.NewTenantAsync();
        // The user's email is on the tenant's primary domain while the call passes an unknown
        // domain, so the tenant can only come from the email.
        var existing = await TestHost.NewUserAsync(tenant.Id, TestHost.Unique("m") + "@" + tenant.PrimaryDomain);
        await using var scope = TestHost.Scope();
        // Microsoft claims carry the email as preferred_username and the provider id as oid.
        var idToken = await IdTokenAsync("microsoft", ("preferred_username", existing.Email), ("name", "Alan Mathison Turing"), ("oid", "ms-7"));

        var response = await scope.Get<IExternalAuthService>().AuthenticateWithMicrosoftAsync(idToken, "unknown-domain.test");

        Assert.True(response.IsSuccess);
        var user = await SignedInUserAsync(scope.Get<IIdentityService>(), response.Result!.Token);
        Assert.Equal((existing.Id, "Microsoft", "ms-7"), (user.Id, user.ExternalProvider, user.ExternalProviderId));
    }

    [Fact]
    public async Task Facebook_asks_the_graph_and_creates_the_user_in_the_current_tenant()
    {
        var tenant = await TestHost.NewTenantAsync();
        await using var scope = TestHost.Scope(tenant.Id);

        // The expected fields below are those the graph endpoint answers for this token.
        var response = await scope.Get<IExternalAuthService>().AuthenticateWithFacebookAsync("fb-token-ada");

        Assert.True(response.IsSuccess);
        var user = await SignedInUserAsync(scope.Get<IIdentityService>(), response.Result!.Token);
        Assert.Equal(("ada@fb-people.test", tenant.Id, "Facebook", "10001", "Lovelace", "https://pictures.fb-people.test/10001.jpg"),
            (user.Email, user.TenantId, user.ExternalProvider, user.ExternalProviderId, user.LastName, user.ProfileImage));
    }

    [Fact]
    public async Task An_answer_without_an_email_is_refused()
    {
        await using var scope = TestHost.Scope();
        var external = scope.Get<IExternalAuthService>();

        // Each answer lacks an email claim, and these calls pass no domain.
        Assert.False((await external.AuthenticateWithGoogleAsync(await IdTokenAsync("google", ("sub", "1"), ("given_name", "No")))).IsSuccess);
        Assert.False((await external.AuthenticateWithMicrosoftAsync(await IdTokenAsync("microsoft", ("oid", "1"), ("name", "No Mail")))).IsSuccess);
        Assert.False((await external.AuthenticateWithFacebookAsync("fb-token-no-email")).IsSuccess);
        // A token the graph does not know surfaces as HttpRequestException, not as a failed
        // result.
        await Assert.ThrowsAsync<HttpRequestException>(() => external.AuthenticateWithFacebookAsync("unknown-token"));
    }

    [Fact]
    public async Task An_id_token_not_signed_by_the_provider_for_this_application_is_refused()
    {
        var tenant = await TestHost.NewTenantAsync();
        var existing = await TestHost.NewUserAsync(tenant.Id, TestHost.Unique("v") + "@" + tenant.PrimaryDomain);
        await using var scope = TestHost.Scope();
        var external = scope.Get<IExternalAuthService>();
        // Built without signing credentials but naming an existing user's email; its refusal shows
        // the token's signature is checked, not just its claims.
        var selfMade = new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(claims: [new Claim("email", existing.Email), new Claim("preferred_username", existing.Email)]));

        Assert.False((await external.AuthenticateWithGoogleAsync(selfMade, tenant.PrimaryDomain)).IsSuccess);
        Assert.False((await external.AuthenticateWithMicrosoftAsync(selfMade, tenant.PrimaryDomain)).IsSuccess);
    }

    [Fact]
    public async Task Linking_records_the_provider_and_unlinking_clears_only_that_provider()
    {
        var user = await TestHost.NewUserAsync((await TestHost.NewTenantAsync()).Id);
        await using var scope = TestHost.Scope();
        var external = scope.Get<IExternalAuthService>();
        var identity = scope.Get<IIdentityService>();

        Assert.True((await external.LinkExternalAccountAsync(user.Id, "Google", "g-1")).Result);
        // Unlinking a provider the user is not linked to leaves the Google link in place.
        await external.UnlinkExternalAccountAsync(user.Id, "Facebook");
        Assert.Equal("g-1", (await identity.FindByIdAsync(user.Id))!.ExternalProviderId);
        await external.UnlinkExternalAccountAsync(user.Id, "Google");
        Assert.Null((await identity.FindByIdAsync(user.Id))!.ExternalProvider);
        // Id -1 matches no user, so both calls fail.
        Assert.False((await external.LinkExternalAccountAsync(-1, "Google", "g-1")).IsSuccess);
        Assert.False((await external.UnlinkExternalAccountAsync(-1, "Google")).IsSuccess);
    }
}
