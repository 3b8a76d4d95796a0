/*
 * Data sent with a real-time notification. NotificationType defaults to "Info" and Title and
 * Message default to empty strings; the other members stay null or default until set.
 */
namespace PribeVik.Application.Common.Services.Notifications.Dto;

/// <summary>
/// A notification pushed to SignalR clients.
/// </summary>
public class RealtimeNotificationPayload
{
    public string? NotificationId { get; set; }
    public string NotificationType { get; set; } = "Info";
    public string? Category { get; set; }
    public string Title { get; set; } = string.Empty;
    public string Message { get; set; } = string.Empty;
    public string? Priority { get; set; }
    /// <summary>
    /// Nothing sets Timestamp by default, so it stays DateTime.MinValue unless the sender fills it.
    /// </summary>
    public DateTime Timestamp { get; set; }
    public bool RequiresAcknowledgment { get; set; }
    public string? Action { get; set; }
    public Dictionary<string, object>? ActionParams { get; set; }
    public long? EntityId { get; set; }
    public string? EntityType { get; set; }
    public Dictionary<string, object>? Metadata { get; set; }
}
