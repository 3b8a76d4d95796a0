/*
 * Covers IIdentityService account, password, reset-token and role operations on users and roles of
 * fresh tenants. Each test makes one or two tenants through TestHost, opens a scope for the first
 * and resolves the service; results are checked through the same service's lookups, so a write
 * must be visible to a later read in that scope. Failures are recognised by the code of the single
 * error returned.
 */
using PribeVik.Application.Common.Interfaces;
using PribeVik.Application.Iam.Interfaces;
using PribeVik.Domain.Iam.Entities;

namespace PribeVik.Tests;

public class IdentityServiceTests
{
    [Fact]
    public async Task Accounts_are_created_found_and_updated_with_names_unique_within_a_tenant()
    {
        var tenant = await TestHost.NewTenantAsync();
        var other = await TestHost.NewTenantAsync();
        var user = await TestHost.NewUserAsync(tenant.Id);
        await using var scope = TestHost.Scope(tenant.Id);
        var identity = scope.Get<IIdentityService>();

        // Email lookup ignores case: the upper-cased address finds the same user.
        Assert.Equal(user.Id, (await identity.FindByEmailAsync(user.Email.ToUpperInvariant(), tenant.Id))!.Id);
        Assert.Equal(user.Id, (await identity.FindByUserNameAsync(user.UserName, tenant.Id))!.Id);
        Assert.Equal(user.Email, (await identity.FindByIdAsync(user.Id))!.Email);
        // The same email under another tenant finds nothing, as lookups are scoped to the tenant
        // id.
        Assert.Null(await identity.FindByEmailAsync(user.Email, other.Id));

        var sameEmail = new User { Email = user.Email, UserName = TestHost.Unique("n"), TenantId = tenant.Id };
        Assert.Equal("DuplicateEmail", (await identity.CreateUserAsync(sameEmail, "pw")).Errors.Single().Code);
        var sameName = new User { Email = TestHost.Unique("e") + "@x.test", UserName = user.UserName, TenantId = tenant.Id };
        Assert.Equal("DuplicateUserName", (await identity.CreateUserAsync(sameName, "pw")).Errors.Single().Code);
        // Moving the rejected duplicate to the other tenant lets it through, so email and user
        // name need be unique only within one tenant.
        sameEmail.TenantId = other.Id;
        Assert.True((await identity.CreateUserAsync(sameEmail, "pw")).Succeeded);

        var found = (await identity.FindByIdAsync(user.Id))!;
        found.Email = TestHost.Unique("renamed") + "@x.test";
        Assert.True((await identity.UpdateUserAsync(found)).Succeeded);
        Assert.Equal(user.Id, (await identity.FindByEmailAsync(found.Email, tenant.Id))!.Id);
        // Updating the email also refreshes NormalizedEmail, its upper-invariant form.
        Assert.Equal(found.Email.ToUpperInvariant(), (await identity.FindByIdAsync(user.Id))!.NormalizedEmail);
    }

    [Fact]
    public async Task Passwords_are_checked_and_changed_only_with_the_current_one()
    {
        var tenant = await TestHost.NewTenantAsync();
        var user = await TestHost.NewUserAsync(tenant.Id, password: "first-pass");
        await using var scope = TestHost.Scope(tenant.Id);
        var identity = scope.Get<IIdentityService>();
        // Reloaded through the service so the checks work on the stored record.
        user = (await identity.FindByIdAsync(user.Id))!;

        Assert.True(await identity.CheckPasswordAsync(user, "first-pass"));
        Assert.False(await identity.CheckPasswordAsync(user, "wrong"));
        Assert.Equal("InvalidPassword", (await identity.ChangePasswordAsync(user, "wrong", "next-pass")).Errors.Single().Code);
        Assert.True((await identity.ChangePasswordAsync(user, "first-pass", "next-pass")).Succeeded);

        var stored = (await identity.FindByIdAsync(user.Id))!;
        Assert.True(await identity.CheckPasswordAsync(stored, "next-pass"));
        Assert.False(await identity.CheckPasswordAsync(stored, "first-pass"));
    }

    [Fact]
    public async Task A_reset_token_resets_the_password_once_and_confirms_the_email()
    {
        var tenant = await TestHost.NewTenantAsync();
        var user = await TestHost.NewUserAsync(tenant.Id);
        await using var scope = TestHost.Scope(tenant.Id);
        var identity = scope.Get<IIdentityService>();

        var token = await identity.GeneratePasswordResetTokenAsync((await identity.FindByIdAsync(user.Id))!);
        var expired = (await identity.FindByIdAsync(user.Id))!;
        // The token ends in a dot and a number; this copy keeps everything before the last dot and
        // appends the UTC ticks of one minute ago, sets that as the user's stamp and offers it as
        // the token, so a matching but past-dated token must give InvalidToken.
        expired.SecurityStamp = token[..token.LastIndexOf('.')] + "." + DateTime.UtcNow.AddMinutes(-1).Ticks;
        Assert.Equal("InvalidToken", (await identity.ResetPasswordAsync(expired, expired.SecurityStamp, "late-pass")).Errors.Single().Code);
        // Any altered token is rejected too.
        Assert.Equal("InvalidToken", (await identity.ResetPasswordAsync((await identity.FindByIdAsync(user.Id))!, token + "x", "reset-pass")).Errors.Single().Code);
        Assert.True((await identity.ResetPasswordAsync((await identity.FindByIdAsync(user.Id))!, token, "reset-pass")).Succeeded);
        // The same token a second time fails, so a reset consumes it.
        Assert.False((await identity.ResetPasswordAsync((await identity.FindByIdAsync(user.Id))!, token, "again-pass")).Succeeded);

        var stored = (await identity.FindByIdAsync(user.Id))!;
        // A successful reset also marks the email confirmed.
        Assert.True(stored.EmailConfirmed);
        Assert.True(await identity.CheckPasswordAsync(stored, "reset-pass"));
    }

    [Fact]
    public async Task Roles_are_created_renamed_listed_and_soft_deleted()
    {
        var tenant = await TestHost.NewTenantAsync();
        var user = await TestHost.NewUserAsync(tenant.Id);
        await using var scope = TestHost.Scope(tenant.Id);
        var identity = scope.Get<IIdentityService>();

        Assert.True(await identity.CreateRoleAsync("Clerk", tenant.Id));
        // Role names are unique per tenant without regard to case.
        Assert.False(await identity.CreateRoleAsync("CLERK", tenant.Id));
        Assert.True(await identity.CreateRoleAsync("Manager", tenant.Id));
        var clerk = (await identity.GetRoleAsync("clerk", tenant.Id))!;
        Assert.True(await identity.UpdateRoleAsync(clerk.Id, "Senior Clerk"));
        // Lookups ignore case; after the rename the filter clerk still finds Senior Clerk, so the
        // filter matches part of a name.
        Assert.Equal(["Senior Clerk"], await identity.GetRolesAsync("clerk", tenant.Id));
        // A null filter lists every role of the tenant; sorting ordinally then reversing fixes the
        // order to Senior Clerk, Manager, so the service's own order is not relied on.
        Assert.Equal(["Senior Clerk", "Manager"], (await identity.GetRolesAsync(null, tenant.Id)).Order(StringComparer.Ordinal).Reverse());

        Assert.True((await identity.AddToRoleAsync(user, clerk.Id)).Succeeded);
        // Deleting a role the user holds drops it from the tenant's list and from the user's
        // roles, and its id no longer resolves.
        Assert.True(await identity.DeleteRoleAsync((await identity.GetRoleAsync(clerk.Id))!));
        Assert.Equal(["Manager"], await identity.GetRolesAsync(null, tenant.Id));
        Assert.Empty(await identity.GetUserRolesAsync(user));
        Assert.Null(await identity.GetRoleAsync(clerk.Id));
    }

    [Fact]
    public async Task User_roles_are_added_removed_and_set_within_the_users_tenant()
    {
        var tenant = await TestHost.NewTenantAsync();
        var other = await TestHost.NewTenantAsync();
        var user = await TestHost.NewUserAsync(tenant.Id);
        await using var scope = TestHost.Scope(tenant.Id);
        var identity = scope.Get<IIdentityService>();
        foreach (var name in new[] { "A", "B", "Idle" }) await identity.CreateRoleAsync(name, tenant.Id);
        await identity.CreateRoleAsync("Foreign", other.Id);
        var a = (await identity.GetRoleAsync("A", tenant.Id))!.Id;
        var b = (await identity.GetRoleAsync("B", tenant.Id))!.Id;
        var idle = (await identity.GetRoleAsync("Idle", tenant.Id))!;
        var foreign = (await identity.GetRoleAsync("Foreign", other.Id))!.Id;

        Assert.True((await identity.AddToRoleAsync(user, a)).Succeeded);
        Assert.Equal("DuplicateRole", (await identity.AddToRoleAsync(user, a)).Errors.Single().Code);
        // A role of another tenant is refused as InvalidRole.
        Assert.Equal("InvalidRole", (await identity.AddToRoleAsync(user, foreign)).Errors.Single().Code);
        Assert.True((await identity.AddToRoleAsync(user, idle.Id)).Succeeded);
        // After Idle is made inactive and saved through the repository, the user's roles list only
        // A.
        idle.IsActive = false;
        await scope.Get<IRepository<Role>>().Update(idle);
        Assert.Equal(["A"], await identity.GetUserRolesAsync(user));
        Assert.True((await identity.RemoveFromRoleAsync(user, a)).Succeeded);
        // Removing a role the user no longer holds reports RoleNotFound, and the role can then be
        // added again.
        Assert.Equal("RoleNotFound", (await identity.RemoveFromRoleAsync(user, a)).Errors.Single().Code);
        Assert.True((await identity.AddToRoleAsync(user, a)).Succeeded);
        Assert.Equal(["A"], await identity.GetUserRolesAsync(user));
        Assert.True((await identity.RemoveFromRoleAsync(user, a)).Succeeded);

        // A was removed (soft-deleted) above: setting it again brings its link back, not a second row.
        Assert.True((await identity.UpdateUserRolesAsync(user, [a, b])).Succeeded);
        // Sorted before comparing, so the check holds whatever order the service lists them in.
        Assert.Equal(["A", "B"], (await identity.GetUserRolesAsync(user)).Order());
        // Setting the list replaces it: A, absent from the new list, is removed.
        Assert.True((await identity.UpdateUserRolesAsync(user, [b])).Succeeded);
        Assert.Equal(["B"], await identity.GetUserRolesAsync(user));
        Assert.True((await identity.UpdateUserRolesAsync(user, [a, b])).Succeeded);
        Assert.Equal(["A", "B"], (await identity.GetUserRolesAsync(user)).Order());
        // A list holding another tenant's role gives InvalidRole.
        Assert.Equal("InvalidRole", (await identity.UpdateUserRolesAsync(user, [foreign])).Errors.Single().Code);
    }
}
