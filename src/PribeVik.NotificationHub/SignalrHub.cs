using System.Collections.Concurrent;
using PribeVik.Application.Common.Interfaces;
using PribeVik.Application.Common.Services.Notifications.Dto;
using PribeVik.Application.Iam.Interfaces;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;

namespace PribeVik.NotificationHub;

[Authorize]
public class SignalrHub : Hub, INotificationHub
{
    protected IHubContext<SignalrHub> _context;
    private readonly ILogger<SignalrHub> _logger;
    private readonly ICurrentUserService _currentUserService;
    private readonly IIdentityService _identityService;

    // Track active connections: Key is SignalR ConnectionId, Value is for display/debugging purposes only
    // Note: Using ConcurrentDictionary for thread-safe access in a stateless Hub
    private static readonly ConcurrentDictionary<string, string> ActiveConnections = new();
    
    // Enhanced tracking: Map ConnectionId to UserConnectionInfo for real-time targeting
    private static readonly ConcurrentDictionary<string, UserConnectionInfo> UserConnections = new();
    
    // Map UserId to set of ConnectionIds for efficient user-specific lookups. The sets are not
    // thread-safe: each map is locked while its sets are changed or copied.
    private static readonly ConcurrentDictionary<long, HashSet<string>> UserIdToConnections = new();
    
    // Map TenantId to set of ConnectionIds for efficient tenant-specific lookups
    private static readonly ConcurrentDictionary<long, HashSet<string>> TenantIdToConnections = new();

    public SignalrHub(
        IHubContext<SignalrHub> context,
        ILogger<SignalrHub> logger,
        ICurrentUserService currentUserService,
        IIdentityService identityService)
    {
        _context = context;
        _logger = logger;
        _currentUserService = currentUserService;
        _identityService = identityService;
    }

    public override async Task OnConnectedAsync()
    {
        try
        {
            // For authenticated users, get user info from JWT claims
            if (_currentUserService.IsAuthenticated && _currentUserService.UserId > 0)
            {
                var userId = _currentUserService.UserId;
                var tenantId = _currentUserService.TenantId;

                // Fetch user details from database for additional info
                var user = await _identityService.FindByIdAsync(userId);

                // Create connection info
                var connectionInfo = new UserConnectionInfo
                {
                    UserId = userId,
                    TenantId = tenantId,
                    ConnectionId = Context.ConnectionId,
                    UserName = user?.UserName ?? "Unknown",
                    Email = user?.Email,
                    FirstName = user?.FirstName,
                    LastName = user?.LastName,
                    ConnectedAt = DateTime.UtcNow
                };

                // Track connection by ConnectionId
                UserConnections.TryAdd(Context.ConnectionId, connectionInfo);
                ActiveConnections.TryAdd(Context.ConnectionId, Context.ConnectionId);
                
                // Track UserId -> ConnectionIds mapping
                lock (UserIdToConnections)
                UserIdToConnections.AddOrUpdate(
                    userId,
                    new HashSet<string> { Context.ConnectionId },
                    (key, existing) =>
                    {
                        existing.Add(Context.ConnectionId);
                        return existing;
                    });
                
                // Track TenantId -> ConnectionIds mapping
                if (tenantId > 0)
                {
                    lock (TenantIdToConnections)
                    TenantIdToConnections.AddOrUpdate(
                        tenantId,
                        new HashSet<string> { Context.ConnectionId },
                        (key, existing) =>
                        {
                            existing.Add(Context.ConnectionId);
                            return existing;
                        });
                }
                
                _logger.LogInformation(
                    "Authenticated user connected. UserId: {UserId}, TenantId: {TenantId}, UserName: {UserName}, ConnectionId: {ConnectionId}. Total active users: {ActiveUserCount}", 
                    userId, tenantId, connectionInfo.UserName, Context.ConnectionId, UserConnections.Count);
            }
            else
            {
                // For unauthenticated users, track by ConnectionId only
                _logger.LogWarning("User connected without valid authentication. Connection ID: {ConnectionId}",
                    Context.ConnectionId);

                ActiveConnections.TryAdd(Context.ConnectionId, Context.ConnectionId);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error during user connection. Connection ID: {ConnectionId}",
                Context.ConnectionId);

            // Even on error, track the connection
            ActiveConnections.TryAdd(Context.ConnectionId, Context.ConnectionId);
        }

        // Call base implementation
        await base.OnConnectedAsync();
    }

    public override Task OnDisconnectedAsync(Exception? exception)
    {
        // Remove from UserConnections and cleanup mappings
        if (UserConnections.TryRemove(Context.ConnectionId, out var connectionInfo))
        {
            // Remove from UserId -> ConnectionIds mapping
            lock (UserIdToConnections)
            if (UserIdToConnections.TryGetValue(connectionInfo.UserId, out var connections))
            {
                connections.Remove(Context.ConnectionId);
                if (connections.Count == 0)
                {
                    UserIdToConnections.TryRemove(connectionInfo.UserId, out _);
                }
            }
            
            // Remove from TenantId -> ConnectionIds mapping
            lock (TenantIdToConnections)
            if (connectionInfo.TenantId > 0 && TenantIdToConnections.TryGetValue(connectionInfo.TenantId, out var tenantConnections))
            {
                tenantConnections.Remove(Context.ConnectionId);
                if (tenantConnections.Count == 0)
                {
                    TenantIdToConnections.TryRemove(connectionInfo.TenantId, out _);
                }
            }
            
            _logger.LogInformation(
                "User disconnected. UserId: {UserId}, TenantId: {TenantId}, UserName: {UserName}, ConnectionId: {ConnectionId}. Total active users: {ActiveUserCount}", 
                connectionInfo.UserId, connectionInfo.TenantId, connectionInfo.UserName, 
                Context.ConnectionId, UserConnections.Count);
        }
        else
        {
            // Unauthenticated connection - remove from ActiveConnections
            ActiveConnections.TryRemove(Context.ConnectionId, out _);
            _logger.LogInformation("Unauthenticated user disconnected. Connection ID: {ConnectionId}. Total active users: {ActiveUserCount}", 
                Context.ConnectionId, UserConnections.Count);
        }
        
        ActiveConnections.TryRemove(Context.ConnectionId, out _);

        return base.OnDisconnectedAsync(exception);
    }

    public async Task BroadcastNotification(string message, string? title = null, string notificationType = "Info")
    {
        var activeUserCount = UserConnections.Count;
        var recipientNames = UserConnections.Values.Select(u => u.DisplayName).ToList();
        
        _logger.LogInformation(
            "Broadcasting notification to {ActiveUserCount} active users ({Recipients}). Message: {Message}", 
            activeUserCount, string.Join(", ", recipientNames), message);
        
        await _context.Clients.All.SendAsync("ReceiveNotification", new
        {
            Message = message,
            Title = title ?? "Notification",
            NotificationType = notificationType,
            Timestamp = DateTime.UtcNow,
            ActiveUsers = activeUserCount
        });
    }

    public async Task SendNotification(RealtimeNotificationPayload payload)
    {
        // Enhance metadata with recipient information
        var activeUserCount = UserConnections.Count;
        var recipientNames = UserConnections.Values.Select(u => u.DisplayName).ToList();
        
        _logger.LogInformation(
            "Sending notification to {ActiveUserCount} active users ({Recipients}). Type: {Type}, Category: {Category}, Title: {Title}", 
            activeUserCount, string.Join(", ", recipientNames), payload.NotificationType, 
            payload.Category, payload.Title);

        // Ensure NotificationId is set
        if (string.IsNullOrEmpty(payload.NotificationId))
        {
            payload.NotificationId = Guid.NewGuid().ToString();
        }

        // Ensure Timestamp is set
        if (payload.Timestamp == default)
        {
            payload.Timestamp = DateTime.UtcNow;
        }

        // Add recipient information to metadata: every tenant's clients get this, so only the count
        payload.Metadata ??= new Dictionary<string, object>();
        payload.Metadata["RecipientCount"] = activeUserCount;

        await _context.Clients.All.SendAsync("notificationReceived", payload);
    }

    public async Task NewMessage(string user, string message)
    {
        await BroadcastNotification(message, notificationType: "Info");
    }

    /// <summary>
    /// Returns the SignalR ConnectionId of the calling user
    /// </summary>
    public string GetConnectionId()
    {
        return Context.ConnectionId;
    }

    /// <summary>
    /// Legacy method - maintained for backwards compatibility
    /// </summary>
    public async Task NotifyAsync(int userId, string message)
    {
        await BroadcastNotification(message, notificationType: "Info");
    }

    /// <summary>
    /// Send a notification to a specific user by their User ID
    /// </summary>
    public async Task SendNotificationToUser(long userId, RealtimeNotificationPayload payload)
    {
        if (!UserIdToConnections.TryGetValue(userId, out var connectionIds) || connectionIds.Count == 0)
        {
            _logger.LogWarning("User {UserId} is not connected. Notification will not be sent.", userId);
            return;
        }

        var connectionInfo = UserConnections.Values.FirstOrDefault(u => u.UserId == userId);
        var userName = connectionInfo?.DisplayName ?? "Unknown";

        // A client may notify only users of its own tenant; the server (no caller) any user.
        if (Context != null && connectionInfo?.TenantId != _currentUserService.TenantId)
            throw new HubException("A client may notify only users of its own tenant.");

        // Ensure NotificationId is set
        if (string.IsNullOrEmpty(payload.NotificationId))
        {
            payload.NotificationId = Guid.NewGuid().ToString();
        }

        // Ensure Timestamp is set
        if (payload.Timestamp == default)
        {
            payload.Timestamp = DateTime.UtcNow;
        }

        // Add recipient information
        payload.Metadata ??= new Dictionary<string, object>();
        payload.Metadata["RecipientUserId"] = userId;
        payload.Metadata["RecipientUserName"] = userName;

        lock (UserIdToConnections) connectionIds = connectionIds.ToHashSet();
        await _context.Clients.Clients(connectionIds).SendAsync("notificationReceived", payload);
        
        _logger.LogInformation(
            "Notification sent to user {UserId} ({UserName}) on {ConnectionCount} connection(s). Type: {Type}, Category: {Category}", 
            userId, userName, connectionIds.Count, payload.NotificationType, payload.Category);
    }

    /// <summary>
    /// Send a notification to all users in a specific tenant
    /// </summary>
    public async Task SendNotificationToTenant(long tenantId, RealtimeNotificationPayload payload)
    {
        if (!TenantIdToConnections.TryGetValue(tenantId, out var connectionIds) || connectionIds.Count == 0)
        {
            _logger.LogWarning("No users connected for tenant {TenantId}. Notification will not be sent.", tenantId);
            return;
        }

        // A client may notify only its own tenant; the server (no caller) any tenant.
        if (Context != null && tenantId != _currentUserService.TenantId)
            throw new HubException("A client may notify only its own tenant.");

        var tenantUsers = UserConnections.Values.Where(u => u.TenantId == tenantId).ToList();
        var recipientUserNames = tenantUsers.Select(u => u.DisplayName).ToList();

        // Ensure NotificationId is set
        if (string.IsNullOrEmpty(payload.NotificationId))
        {
            payload.NotificationId = Guid.NewGuid().ToString();
        }

        // Ensure Timestamp is set
        if (payload.Timestamp == default)
        {
            payload.Timestamp = DateTime.UtcNow;
        }

        // Add recipient information to metadata
        payload.Metadata ??= new Dictionary<string, object>();
        payload.Metadata["RecipientTenantId"] = tenantId;
        payload.Metadata["RecipientCount"] = tenantUsers.Count;
        payload.Metadata["Recipients"] = recipientUserNames;
        payload.Metadata["RecipientUserIds"] = tenantUsers.Select(u => u.UserId).ToList();

        lock (TenantIdToConnections) connectionIds = connectionIds.ToHashSet();
        await _context.Clients.Clients(connectionIds).SendAsync("notificationReceived", payload);
        
        _logger.LogInformation(
            "Notification sent to tenant {TenantId} ({RecipientCount} users: {Recipients}). Type: {Type}, Category: {Category}", 
            tenantId, tenantUsers.Count, string.Join(", ", recipientUserNames), 
            payload.NotificationType, payload.Category);
    }

    /// <summary>
    /// Get the count of currently connected users
    /// </summary>
    public static int GetActiveUserCount()
    {
        return UserConnections.Count;
    }

    /// <summary>
    /// Get all currently connected users for debugging
    /// </summary>
    public static IReadOnlyDictionary<string, UserConnectionInfo> GetConnectedUsers()
    {
        return UserConnections;
    }
    
    /// <summary>
    /// Get user connection info by UserId
    /// </summary>
    public static UserConnectionInfo? GetUserConnectionInfo(long userId)
    {
        return UserConnections.Values.FirstOrDefault(u => u.UserId == userId);
    }
}
