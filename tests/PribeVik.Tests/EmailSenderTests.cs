/*
 * Sends real mail through each tenant's TenantConfiguration and checks what arrives.
 * TenantWithSmtpAsync stores a configuration for a new tenant pointing at SMTP port 1025 on a
 * chosen host, a scope for that tenant resolves IEmailSender, and MailsToAsync polls the mail web
 * API on port 1080 for messages addressed to one recipient. Link and From read the first link and
 * the sender line out of a received mail. Recipients come from TestHost.Unique, so mail from other
 * tests or runs does not match.
 */
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Web;
using PribeVik.Application.Common.Interfaces;
using PribeVik.Domain.Ten.Entities;

namespace PribeVik.Tests;

/// <summary>
/// Mail goes through each tenant's SMTP configuration to maildev, and is read back from its web API.
/// </summary>
public class EmailSenderTests
{
    private static async Task<Tenant> TenantWithSmtpAsync(string? senderAddress, string? host = "127.0.0.1")
    {
        var tenant = await TestHost.NewTenantAsync();
        await using var scope = TestHost.Scope();
        // A null host or an unreachable host is how the failure test builds an unusable
        // configuration; the other fields are the same for every tenant.
        await scope.Get<IRepository<TenantConfiguration>>().Add(new TenantConfiguration
        {
            TenantId = tenant.Id, SmtpHost = host, SmtpPort = 1025, SmtpUserName = "mailer@pribevik.test", SmtpPassword = "pribevik",
            SmtpSenderAddress = senderAddress, SmtpEnableSsl = false
        });
        return tenant;
    }

    private static async Task<List<JsonElement>> MailsToAsync(string address, int expected = 1)
    {
        using var http = new HttpClient();
        // Polls up to 41 times, 250 ms apart (about 10 seconds), and returns whatever matched on
        // the last try, so the caller's assertion reports any shortfall; with expected 0 the first
        // read always returns.
        for (var i = 0; ; i++)
        {
            var mails = (await http.GetFromJsonAsync<List<JsonElement>>("http://127.0.0.1:1080/api/email"))!
                .Where(m => m.GetProperty("to").EnumerateArray().Any(t => t.GetProperty("address").GetString() == address)).ToList();
            if (mails.Count >= expected || i == 40) return mails;
            await Task.Delay(250);
        }
    }

    private static string Html(JsonElement mail) => mail.GetProperty("html").GetString()!;

    /// <summary>The link of the mail's button, and the token and email that its query carries.</summary>
    private static (string Link, string? Token, string? Email) Link(JsonElement mail)
    {
        // Only the first href in the HTML is taken; with no match the group is empty and new Uri
        // throws.
        var link = Regex.Match(Html(mail), "href=\"([^\"]*)\"").Groups[1].Value;
        var query = HttpUtility.ParseQueryString(new Uri(link).Query);
        return (link, query["token"], query["email"]);
    }

    private static string From(JsonElement mail)
    {
        var from = mail.GetProperty("from")[0];
        return $"{from.GetProperty("name").GetString()} <{from.GetProperty("address").GetString()}>";
    }

    [Fact]
    public async Task Forgot_password_mail_carries_the_reset_link_on_the_tenants_domain()
    {
        var tenant = await TenantWithSmtpAsync("noreply@tenant.test");
        var user = await TestHost.NewUserAsync(tenant.Id);
        await using var scope = TestHost.Scope(tenant.Id, user.Id);

        // The token holds +, /, = and &, which would be altered or split if the link did not
        // URL-encode it; ParseQueryString decodes it back, so the later equality proves the
        // encoding.
        Assert.True(await scope.Get<IEmailSender>().SendForgotPasswordEmail(user, "tok+1/2=&3"));

        var mail = Assert.Single(await MailsToAsync(user.Email));
        Assert.Equal("Forgot Password", mail.GetProperty("subject").GetString());
        // With a sender address set, it becomes the From address and the tenant name the display
        // name.
        Assert.Equal($"{tenant.Name} <noreply@tenant.test>", From(mail));
        var (link, token, email) = Link(mail);
        Assert.StartsWith($"https://{tenant.PrimaryDomain}/iam/authentication/reset-password?token=", link);
        Assert.Equal(("tok+1/2=&3", user.Email), (token, email));
        Assert.Contains("Hello Test,", Html(mail));
        Assert.Contains(tenant.Name, Html(mail));
    }

    [Fact]
    public async Task Registration_mail_names_the_tenant_and_carries_the_verification_link()
    {
        var tenant = await TenantWithSmtpAsync(null);
        var address = TestHost.Unique("new+") + "@people.test";
        await using var scope = TestHost.Scope(tenant.Id);

        Assert.True(await scope.Get<IEmailSender>().SendUserRegistrationEmail(address, "Newcomer", "verify+9/="));

        var mail = Assert.Single(await MailsToAsync(address));
        Assert.Equal($"Welcome to {tenant.Name} ! Activate Your Account and Set Your Password", mail.GetProperty("subject").GetString());
        // No sender address was stored, so From falls back to the configured SMTP user name.
        Assert.Equal($"{tenant.Name} <mailer@pribevik.test>", From(mail));
        var (link, token, email) = Link(mail);
        Assert.StartsWith($"https://{tenant.PrimaryDomain}/iam/authentication/verify-email?token=", link);
        Assert.Equal(("verify+9/=", address), (token, email));
        Assert.Contains("Hello Newcomer,", Html(mail));
    }

    [Fact]
    public async Task Contact_mail_reaches_every_recipient_through_the_current_or_the_named_tenant()
    {
        var current = await TenantWithSmtpAsync("current@tenant.test");
        var named = await TenantWithSmtpAsync("named@tenant.test");
        var first = TestHost.Unique("a") + "@people.test";
        var second = TestHost.Unique("b") + "@people.test";
        await using var scope = TestHost.Scope(current.Id);
        var sender = scope.Get<IEmailSender>();

        Assert.True(await sender.SendContactEmail([first, second], "Hello all", "<b>Meeting at noon</b>"));
        Assert.True(await sender.SendContactEmailForTenantAsync(named.Id, [first], "From named", "Named body"));

        var mails = await MailsToAsync(first, 2);
        var contact = mails.Single(m => m.GetProperty("subject").GetString() == "Hello all");
        // Both recipients are on one message, not one mail each.
        Assert.Equal(2, contact.GetProperty("to").GetArrayLength());
        // The body is sent as HTML without escaping, wrapped in a div.
        Assert.Contains("<div><b>Meeting at noon</b></div>", Html(contact));
        Assert.Equal($"{current.Name} <current@tenant.test>", From(contact));
        var forTenant = mails.Single(m => m.GetProperty("subject").GetString() == "From named");
        Assert.Equal($"{named.Name} <named@tenant.test>", From(forTenant));
        Assert.Contains("<div>Named body</div>", Html(forTenant));
    }

    [Fact]
    public async Task Nothing_is_sent_without_a_tenants_smtp_configuration_or_without_a_tenant_or_recipients_and_a_failed_send_throws()
    {
        var unconfigured = await TenantWithSmtpAsync("x@tenant.test", host: null);
        var unreachable = await TenantWithSmtpAsync("z@tenant.test", host: "127.0.0.2");
        var configured = await TenantWithSmtpAsync("y@tenant.test");
        var withoutConfiguration = await TestHost.NewTenantAsync();
        var skipped = TestHost.Unique("skip") + "@people.test";
        var marker = TestHost.Unique("mark") + "@people.test";
        await using var scope = TestHost.Scope(unconfigured.Id);
        var sender = scope.Get<IEmailSender>();

        // Unconfigured tenants report true although nothing goes out, while a zero tenant id or an
        // empty recipient list reports false.
        Assert.True(await sender.SendContactEmail([skipped], "Not sent", "body"));
        Assert.True(await sender.SendContactEmailForTenantAsync(withoutConfiguration.Id, [skipped], "Not sent", "body"));
        Assert.False(await sender.SendContactEmailForTenantAsync(0, [skipped], "Not sent", "body"));
        Assert.False(await sender.SendContactEmailForTenantAsync(configured.Id, [], "Not sent", "body"));
        Assert.True(await sender.SendContactEmailForTenantAsync(configured.Id, [marker], "Sent", "body"));
        // A connection failure propagates as SocketException rather than as a false result.
        await Assert.ThrowsAsync<SocketException>(() => sender.SendContactEmailForTenantAsync(unreachable.Id, [skipped], "Not sent", "body"));

        Assert.Single(await MailsToAsync(marker));
        // Expected 0 returns on the first read; it comes after the wait for marker, which was sent
        // after every skipped attempt.
        Assert.Empty(await MailsToAsync(skipped, 0));
    }
}
