/*
 * A bearer token from ITokenGenerator is read with JwtSecurityTokenHandler to check its claims. It
 * is then authenticated through the host's own scheme on a hand-built HttpContext, and
 * ICurrentUserService reads the user, tenant and role from that context. ITenantSwitchService
 * lists the tenants a user may enter and issues a token for the chosen one. A super administrator
 * may enter any active, undeleted tenant, and an account is made there for them. Other users may
 * only enter tenants that already hold an account with the same email.
 */
using System.IdentityModel.Tokens.Jwt;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using PribeVik.Application.Iam.Interfaces;
using PribeVik.Common.Enums;
using PribeVik.Common.Helpers;

namespace PribeVik.Tests;

public class TokenAndTenantSwitchTests
{
    /// <summary>
    /// The role name comes from the enum's description, the same text the roles are created under.
    /// </summary>
    private static readonly string SuperAdministrator = RolesEnum.SuperAdministrator.DescriptionAttr();

    [Fact]
    public async Task A_bearer_token_signs_its_user_in_and_the_current_user_service_reads_it()
    {
        var tenant = await TestHost.NewTenantAsync();
        var user = await TestHost.NewUserAsync(tenant.Id, roles: "Auditor");
        await using var scope = TestHost.Scope(tenant.Id);
        // The token is issued for the user in the scope's tenant. Its result carries both the
        // token and the user's role names.
        var response = await scope.Get<ITokenGenerator>().GenerateUserToken(user);

        var jwt = new JwtSecurityTokenHandler().ReadJwtToken(response.Result!.Token);
        Assert.Equal(["Auditor"], response.Result.Roles);
        // The tenant id travels as a string claim named TenantId.
        Assert.Equal(tenant.Id.ToString(), jwt.Claims.Single(c => c.Type == "TenantId").Value);

        await using var requestScope = TestHost.Factory.Services.CreateAsyncScope();
        // Setting RequestServices lets AuthenticateAsync resolve the host's authentication
        // handlers from this scope.
        var context = new DefaultHttpContext { RequestServices = requestScope.ServiceProvider };
        context.Request.Headers.Authorization = "Bearer " + response.Result.Token;
        var result = await context.AuthenticateAsync();
        Assert.True(result.Succeeded);
        context.User = result.Principal!;
        // The current user service reads this context through the accessor, which is why the
        // authenticated principal is put on the context first.
        requestScope.Get<IHttpContextAccessor>().HttpContext = context;

        var current = requestScope.Get<ICurrentUserService>();
        Assert.Equal((user.Id, tenant.Id, "Auditor", true), (current.UserId, current.TenantId, current.RoleName, current.IsAuthenticated));

        await using var forgedScope = TestHost.Factory.Services.CreateAsyncScope();
        var forged = new DefaultHttpContext { RequestServices = forgedScope.ServiceProvider };
        // Replacing the last ten characters alters the signature part, so validation must fail.
        forged.Request.Headers.Authorization = "Bearer " + response.Result.Token[..^10] + "AAAAAAAAAA";
        Assert.False((await forged.AuthenticateAsync()).Succeeded);
        forgedScope.Get<IHttpContextAccessor>().HttpContext = forged;
        var anonymous = forgedScope.Get<ICurrentUserService>();
        // With authentication failed, the service reports not authenticated and a user id of 0.
        Assert.Equal((false, 0L), (anonymous.IsAuthenticated, anonymous.UserId));
    }

    [Fact]
    public async Task A_super_administrator_switches_to_any_active_tenant_and_gets_an_account_there()
    {
        var home = await TestHost.NewTenantAsync();
        var target = await TestHost.NewTenantAsync();
        // The inactive and deleted tenants must be left out of the list and refused as switch
        // targets.
        var inactive = await TestHost.NewTenantAsync(active: false);
        var deleted = await TestHost.NewTenantAsync(deleted: true);
        var admin = await TestHost.NewUserAsync(home.Id, roles: SuperAdministrator);
        await using var scope = TestHost.Scope(home.Id);
        // Creating the role in the target tenant lets the account made there on switching hold the
        // super administrator role.
        await scope.Get<IIdentityService>().CreateRoleAsync(SuperAdministrator, target.Id);
        var switcher = scope.Get<ITenantSwitchService>();

        var accessible = (await switcher.GetAccessibleTenantsAsync(admin.Id)).Result!;
        Assert.Contains(target.Id, accessible);
        Assert.DoesNotContain(inactive.Id, accessible);
        Assert.DoesNotContain(deleted.Id, accessible);
        Assert.False((await switcher.SwitchTenantAsync(admin.Id, inactive.Id)).IsSuccess);
        Assert.False((await switcher.SwitchTenantAsync(admin.Id, deleted.Id)).IsSuccess);

        var switched = await switcher.SwitchTenantAsync(admin.Id, target.Id);
        // The switch message is passed to the assert so a failure shows the service's reason.
        Assert.True(switched.IsSuccess, switched.Message);
        var claims = new JwtSecurityTokenHandler().ReadJwtToken(switched.Result).Claims.ToList();
        Assert.Equal(target.Id.ToString(), claims.Single(c => c.Type == "TenantId").Value);
        Assert.Equal(SuperAdministrator, claims.Single(c => c.Type == "role").Value);
        // The switch created a separate account in the target tenant under the admin's email. Its
        // id, not the home account's id, is the token's nameid claim.
        var account = await scope.Get<IIdentityService>().FindByEmailAsync(admin.Email, target.Id);
        Assert.Equal(account!.Id.ToString(), claims.Single(c => c.Type == "nameid").Value);
    }

    [Fact]
    public async Task Another_user_switches_only_to_tenants_where_the_same_email_has_an_account()
    {
        var home = await TestHost.NewTenantAsync();
        var withAccount = await TestHost.NewTenantAsync();
        var without = await TestHost.NewTenantAsync();
        var user = await TestHost.NewUserAsync(home.Id, roles: "Employee");
        // Giving the same email an account in a second tenant is what makes that tenant reachable.
        await TestHost.NewUserAsync(withAccount.Id, user.Email);
        await using var scope = TestHost.Scope(home.Id);
        var switcher = scope.Get<ITenantSwitchService>();

        // The list is sorted before comparing, because the service does not promise an order.
        Assert.Equal([home.Id, withAccount.Id], (await switcher.GetAccessibleTenantsAsync(user.Id)).Result!.Order());
        Assert.True((await switcher.SwitchTenantAsync(user.Id, withAccount.Id)).IsSuccess);
        var refused = await switcher.SwitchTenantAsync(user.Id, without.Id);
        Assert.False(refused.IsSuccess);
        // Unlike the super administrator's switch, a refused switch creates no account in the
        // target tenant.
        Assert.Null(await scope.Get<IIdentityService>().FindByEmailAsync(user.Email, without.Id));
        // An unknown user id such as -1 is refused.
        Assert.False((await switcher.CanSwitchTenantAsync(-1, withAccount.Id)).IsSuccess);
    }
}
