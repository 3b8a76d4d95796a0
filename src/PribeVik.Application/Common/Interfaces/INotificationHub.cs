/*
 * Contract for real-time notification delivery: broadcasts, plain messages, and
 * RealtimeNotificationPayload sends aimed at a user id or a tenant id.
 */
using PribeVik.Application.Common.Services.Notifications.Dto;

namespace PribeVik.Application.Common.Interfaces;

public interface INotificationHub
{
    /// <summary>
    /// Title is optional and the notification type defaults to "Info".
    /// </summary>
    Task BroadcastNotification(string message, string? title = null, string notificationType = "Info");

    Task SendNotification(RealtimeNotificationPayload payload);

    Task NewMessage(string user, string message);

    string GetConnectionId();

    Task NotifyAsync(int userId, string message);

    Task SendNotificationToUser(long userId, RealtimeNotificationPayload payload);

    Task SendNotificationToTenant(long tenantId, RealtimeNotificationPayload payload);
}
