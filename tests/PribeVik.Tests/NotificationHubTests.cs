/*
 * Connects real SignalR clients to the test server's hub and checks connection tracking, who
 * receives each kind of notification, and the recurring job. ConnectAsync creates a user in a
 * tenant, issues its token through ITokenGenerator, registers handlers that queue every
 * ReceiveNotification and notificationReceived call into the Client wrapper, starts the connection
 * and waits until SignalrHub's static tracking lists the user. Tests then invoke hub methods from
 * clients or from INotificationHub on the server and poll each client's queue with WaitAsync.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using Hangfire;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using PribeVik.Application.Common.Interfaces;
using PribeVik.Application.Common.Services.Notifications.Dto;
using PribeVik.Application.Iam.Interfaces;
using PribeVik.Domain.Iam.Entities;
using PribeVik.NotificationHub;
using PribeVik.Scheduler;

namespace PribeVik.Tests;

/// <summary>
/// SignalR clients connect to the program's /hub over WebSockets with a user's JWT in the
/// access_token query value. Every message is matched by a fresh title, since the program's
/// recurring notification job also sends to every client.
/// </summary>
public class NotificationHubTests
{
    /// <summary>
    /// Holds one open connection, the user it signed in as, and everything the server sent to it;
    /// disposing closes the connection.
    /// </summary>
    private sealed class Client(HubConnection connection, User user) : IAsyncDisposable
    {
        public readonly HubConnection Connection = connection;
        public readonly User User = user;
        /// <summary>
        /// Concurrent because SignalR runs the handlers on its own threads while the test reads the
        /// queue.
        /// </summary>
        public readonly ConcurrentQueue<(string Method, JsonElement Body)> Received = new();

        public async Task<JsonElement> WaitAsync(string method, string text, int seconds = 10)
        {
            // Checks every 50 ms, 20 times per second, so the default 10 seconds means 200 checks
            // before TimeoutException.
            for (var i = 0; i < seconds * 20; i++)
            {
                var hit = Received.FirstOrDefault(r => r.Method == method && r.Body.GetRawText().Contains(text));
                // A default tuple has a null Method, which marks no match.
                if (hit.Method != null) return hit.Body;
                await Task.Delay(50);
            }
            throw new TimeoutException($"{User.Email} got no {method} with {text}");
        }

        public bool Got(string text) => Received.Any(r => r.Body.GetRawText().Contains(text));

        public ValueTask DisposeAsync() => Connection.DisposeAsync();
    }

    private static async Task<Client> ConnectAsync(long tenantId)
    {
        var user = await TestHost.NewUserAsync(tenantId);
        await using var scope = TestHost.Scope(tenantId);
        var token = (await scope.Get<ITokenGenerator>().GenerateUserToken(user)).Result!.Token;
        var connection = Connection("hub?access_token=" + token);
        var client = new Client(connection, user);
        // Both names are registered because the hub uses ReceiveNotification for broadcasts and
        // messages and notificationReceived for payload notifications.
        foreach (var method in new[] { "ReceiveNotification", "notificationReceived" })
            connection.On<JsonElement>(method, body => client.Received.Enqueue((method, body)));
        await connection.StartAsync();
        // StartAsync returning is not taken as proof the hub has recorded the user, so the helper
        // waits for the tracking entry before any assertion reads it.
        await WaitUntilAsync(() => SignalrHub.GetUserConnectionInfo(user.Id) != null);
        return client;
    }

    private static HubConnection Connection(string address)
    {
        var server = TestHost.Factory.Server;
        return new HubConnectionBuilder()
            .WithUrl(new Uri(server.BaseAddress, address), o =>
            {
                // SkipNegotiation needs the WebSockets transport, and the factory opens the socket
                // through the in-memory TestServer since there is no real network listener.
                o.Transports = HttpTransportType.WebSockets;
                o.SkipNegotiation = true;
                o.WebSocketFactory = async (context, cancel) => await server.CreateWebSocketClient().ConnectAsync(context.Uri, cancel);
            })
            .Build();
    }

    private static async Task WaitUntilAsync(Func<bool> condition)
    {
        // Waits up to 100 × 50 ms, about 5 seconds, then asserts the condition once more so a
        // timeout fails the test.
        for (var i = 0; i < 100 && !condition(); i++) await Task.Delay(50);
        Assert.True(condition());
    }

    private static RealtimeNotificationPayload Payload(string title) => new() { Title = title, Message = "m", Category = "Test" };

    [Fact]
    public async Task A_connection_is_tracked_under_its_user_and_tenant_until_it_disconnects()
    {
        var tenant = await TestHost.NewTenantAsync();
        // The active count covers every connected client, so the test compares against the count
        // before connecting, not an absolute number.
        var before = SignalrHub.GetActiveUserCount();
        var client = await ConnectAsync(tenant.Id);

        var info = SignalrHub.GetUserConnectionInfo(client.User.Id);
        Assert.Equal((tenant.Id, client.User.UserName, "Test Person", await client.Connection.InvokeAsync<string>("GetConnectionId")),
            (info!.TenantId, info.UserName, info.DisplayName, info.ConnectionId));
        Assert.Equal(before + 1, SignalrHub.GetActiveUserCount());

        await client.DisposeAsync();
        await WaitUntilAsync(() => SignalrHub.GetUserConnectionInfo(client.User.Id) == null);
        Assert.Equal(before, SignalrHub.GetActiveUserCount());

        await using var anonymous = Connection("hub");
        // Without access_token the handshake is refused and the client's exception message holds
        // the 401 status.
        Assert.Contains("401", (await Assert.ThrowsAsync<InvalidOperationException>(() => anonymous.StartAsync())).Message);
    }

    [Fact]
    public async Task Broadcasts_and_notifications_sent_by_a_client_reach_every_client_without_naming_the_connected_users()
    {
        var tenant = await TestHost.NewTenantAsync();
        await using var first = await ConnectAsync(tenant.Id);
        await using var second = await ConnectAsync(tenant.Id);
        var title = TestHost.Unique("t");

        // BroadcastNotification takes the message, a title and a type; the type comes back as
        // notificationType.
        await first.Connection.InvokeAsync("BroadcastNotification", "broadcast " + title, "Title", "Warning");
        await first.Connection.InvokeAsync("NewMessage", "someone", "message " + title);
        await first.Connection.InvokeAsync("SendNotification", Payload(title));

        foreach (var client in new[] { first, second })
        {
            var broadcast = await client.WaitAsync("ReceiveNotification", "broadcast " + title);
            Assert.Equal("Warning", broadcast.GetProperty("notificationType").GetString());
            await client.WaitAsync("ReceiveNotification", "message " + title);
            var sent = await client.WaitAsync("notificationReceived", title);
            Assert.False(string.IsNullOrEmpty(sent.GetProperty("notificationId").GetString()));
            Assert.NotEqual(default, sent.GetProperty("timestamp").GetDateTime());
            // Metadata carries only RecipientCount, and neither message names the users' display
            // name Test Person.
            Assert.Equal(["RecipientCount"], sent.GetProperty("metadata").EnumerateObject().Select(p => p.Name));
            Assert.DoesNotContain("Test Person", broadcast.GetRawText() + sent.GetRawText());
        }
    }

    [Fact]
    public async Task Notifications_to_a_user_or_a_tenant_reach_only_their_connections_and_only_from_that_tenant()
    {
        var tenant = await TestHost.NewTenantAsync();
        var otherTenant = await TestHost.NewTenantAsync();
        await using var target = await ConnectAsync(tenant.Id);
        await using var colleague = await ConnectAsync(tenant.Id);
        await using var outsider = await ConnectAsync(otherTenant.Id);
        var toUser = TestHost.Unique("user");
        var toTenant = TestHost.Unique("tenant");
        var intrusion = TestHost.Unique("intrusion");

        await colleague.Connection.InvokeAsync("SendNotificationToUser", target.User.Id, Payload(toUser));
        await colleague.Connection.InvokeAsync("SendNotificationToTenant", tenant.Id, Payload(toTenant));
        // Ids -5 match no user or tenant; the calls must still complete without an error.
        await colleague.Connection.InvokeAsync("SendNotificationToUser", -5L, Payload(toUser));
        await colleague.Connection.InvokeAsync("SendNotificationToTenant", -5L, Payload(toTenant));
        // A client from another tenant is refused with HubException when aiming at a user or at
        // the tenant of this one.
        await Assert.ThrowsAsync<HubException>(() => outsider.Connection.InvokeAsync("SendNotificationToUser", target.User.Id, Payload(intrusion)));
        await Assert.ThrowsAsync<HubException>(() => outsider.Connection.InvokeAsync("SendNotificationToTenant", tenant.Id, Payload(intrusion)));

        // A per-user notification records its recipient's id in metadata as RecipientUserId.
        Assert.Equal(target.User.Id, (await target.WaitAsync("notificationReceived", toUser)).GetProperty("metadata").GetProperty("RecipientUserId").GetInt64());
        await target.WaitAsync("notificationReceived", toTenant);
        await colleague.WaitAsync("notificationReceived", toTenant);
        // The colleague gets the tenant notification but not the one aimed at the target user.
        Assert.False(colleague.Got(toUser));
        Assert.False(outsider.Got(toUser) || outsider.Got(toTenant) || target.Got(intrusion) || colleague.Got(intrusion));
    }

    [Fact]
    public async Task The_server_sends_the_same_notifications_through_INotificationHub()
    {
        var tenant = await TestHost.NewTenantAsync();
        await using var client = await ConnectAsync(tenant.Id);
        // A scope with no tenant is enough for the server-side hub to reach the client.
        await using var scope = TestHost.Scope();
        var hub = scope.Get<INotificationHub>();
        var title = TestHost.Unique("server");

        await hub.BroadcastNotification("broadcast " + title);
        await hub.SendNotification(Payload("all " + title));
        await hub.SendNotificationToUser(client.User.Id, Payload("user " + title));
        await hub.SendNotificationToTenant(tenant.Id, Payload("tenant " + title));

        await client.WaitAsync("ReceiveNotification", "broadcast " + title);
        foreach (var text in new[] { "all ", "user ", "tenant " })
            await client.WaitAsync("notificationReceived", text + title);
    }

    [Fact]
    public async Task The_recurring_notification_job_that_the_program_registers_sends_a_sample_to_every_client()
    {
        var tenant = await TestHost.NewTenantAsync();
        await using var client = await ConnectAsync(tenant.Id);

        // The job is triggered by its recurring id, nameof(SignalRNotificationJob), instead of
        // waiting for its schedule.
        TestHost.Factory.Services.GetRequiredService<IRecurringJobManager>().Trigger(nameof(SignalRNotificationJob));

        // Matches any notification carrying a priority string, since the sample's title is not
        // known in advance; up to 90 seconds are allowed.
        var sample = await client.WaitAsync("notificationReceived", "\"priority\":\"", seconds: 90);
        Assert.Contains(sample.GetProperty("title").GetString(), new[] { "System Update", "Operation Successful", "Data Warning",
            "System Alert", "Refresh Required", "Navigation Required", "Entity Updated", "Test Notification" });
    }
}
