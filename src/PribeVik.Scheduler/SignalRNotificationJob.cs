/*
 * Sends one notification per run to every connected SignalR client, chosen at random from a fixed
 * list of eight sample payloads. Each run bumps a shared run counter, stamps the chosen sample
 * with the current UTC time and a new id, rewrites the run number inside the two samples whose
 * messages carry one, logs, then broadcasts under the "notificationReceived" event. The list,
 * counter and random generator are static, so every instance shares them and changes made to a
 * sample stay in the list for later runs. Any failure is logged and rethrown, so the run fails.
 */
using PribeVik.Application.Common.Services.Notifications.Dto;
using PribeVik.NotificationHub;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using System.Text.RegularExpressions;

namespace PribeVik.Scheduler;

/// <summary>
/// Job for broadcasting SignalR notifications to all connected clients
/// Each run sends one notification picked from a set of various types
/// </summary>
public class SignalRNotificationJob
{
    /// <summary>
    /// The hub context lets this class push to SignalrHub clients from outside any hub method call.
    /// </summary>
    private readonly IHubContext<SignalrHub> _hubContext;
    private readonly ILogger<SignalRNotificationJob> _logger;
    /// <summary>
    /// Static, so the count runs across all instances within one process and starts again at zero
    /// when the process restarts.
    /// </summary>
    private static int _notificationCounter = 0;
    /// <summary>
    /// Shared by all runs to choose which sample to send.
    /// </summary>
    private static readonly Random _random = new();

    // Sample notifications to pick from
    private static readonly List<RealtimeNotificationPayload> _sampleNotifications = new()
    {
        // Scenario 1: Simple Notification
        new RealtimeNotificationPayload
        {
            // Timestamp and NotificationId in these initializers are computed once, when the list
            // is built; each run overwrites both on the sample it picks.
            NotificationType = "Info",
            Category = "System",
            Title = "System Update",
            Message = "This is an informational notification. Job execution #1",
            Priority = "Normal",
            Timestamp = DateTime.UtcNow,
            NotificationId = Guid.NewGuid().ToString(),
            RequiresAcknowledgment = false
        },
        
        // Scenario 2: Success Notification with Metadata
        new RealtimeNotificationPayload
        {
            NotificationType = "Success",
            Category = "Action",
            Title = "Operation Successful",
            Message = "Task completed successfully at 10:30:15",
            Priority = "Normal",
            Timestamp = DateTime.UtcNow,
            NotificationId = Guid.NewGuid().ToString(),
            Metadata = new Dictionary<string, object>
            {
                { "operation", "data_sync" },
                { "duration", "2.5s" }
            }
        },
        
        // Scenario 3: Warning Notification
        new RealtimeNotificationPayload
        {
            NotificationType = "Warning",
            Category = "Data",
            Title = "Data Warning",
            Message = "Some data may need attention. Please review.",
            Priority = "High",
            Timestamp = DateTime.UtcNow,
            NotificationId = Guid.NewGuid().ToString(),
            RequiresAcknowledgment = true
        },
        
        // Scenario 4: Error Notification
        new RealtimeNotificationPayload
        {
            NotificationType = "Error",
            Category = "System",
            Title = "System Alert",
            Message = "An error occurred but has been handled automatically.",
            Priority = "High",
            Timestamp = DateTime.UtcNow,
            NotificationId = Guid.NewGuid().ToString(),
            Metadata = new Dictionary<string, object>
            {
                { "error_code", "ERR_001" },
                { "auto_resolved", true }
            }
        },
        
        // Scenario 5: Refresh Notification
        new RealtimeNotificationPayload
        {
            NotificationType = "Info",
            Category = "User",
            Title = "Refresh Required",
            Message = "New data is available. Please refresh the page to see updates.",
            Action = "refresh",
            Priority = "Normal",
            Timestamp = DateTime.UtcNow,
            NotificationId = Guid.NewGuid().ToString(),
            ActionParams = new Dictionary<string, object>
            {
                { "force", true }
            }
        },
        
        // Scenario 6: Navigate Notification
        new RealtimeNotificationPayload
        {
            NotificationType = "Success",
            Category = "Action",
            Title = "Navigation Required",
            Message = "Redirecting to updated content...",
            Action = "navigate",
            Priority = "Normal",
            Timestamp = DateTime.UtcNow,
            NotificationId = Guid.NewGuid().ToString(),
            ActionParams = new Dictionary<string, object>
            {
                { "route", "/dashboard" },
                { "replace", false }
            }
        },
        
        // Scenario 7: Navigate to Entity
        new RealtimeNotificationPayload
        {
            NotificationType = "Info",
            Category = "Data",
            Title = "Entity Updated",
            Message = "A record has been updated. Click to view details.",
            Action = "navigate",
            Priority = "Normal",
            Timestamp = DateTime.UtcNow,
            EntityId = 12345,
            EntityType = "Order",
            NotificationId = Guid.NewGuid().ToString(),
            ActionParams = new Dictionary<string, object>
            {
                { "route", "/orders/12345" },
                { "openInNewTab", false }
            },
            Metadata = new Dictionary<string, object>
            {
                { "entity_name", "Order #12345" },
                { "updated_by", "System" }
            }
        },
        
        // Scenario 8: No Action Required
        new RealtimeNotificationPayload
        {
            NotificationType = "Info",
            Category = "System",
            Title = "Test Notification",
            Message = "This is a simple text notification without any special instructions. Execution #7",
            Priority = "Low",
            Timestamp = DateTime.UtcNow,
            NotificationId = Guid.NewGuid().ToString()
        }
    };

    /// <summary>
    /// The class is registered as transient, so each resolution builds a new instance around the
    /// same static list and counter.
    /// </summary>
    public SignalRNotificationJob(
        IHubContext<SignalrHub> hubContext,
        ILogger<SignalRNotificationJob> logger)
    {
        _hubContext = hubContext;
        _logger = logger;
    }

    /// <summary>
    /// Execute the SignalR broadcast job
    /// </summary>
    public async Task ExecuteAsync()
    {
        try
        {
            // Incremented before anything that can throw, so a failed run still uses up a number
            // and the next run skips it.
            _notificationCounter++;

            // Get the current count of active users
            var activeCount = SignalrHub.GetActiveUserCount();

            // Pick a random sample notification
            var notificationIndex = _random.Next(0, _sampleNotifications.Count);
            // This is the shared list element, not a copy, so the writes below change it for later
            // runs too. Next excludes its upper bound, so with eight samples the index is 0 to 7.
            var notification = _sampleNotifications[notificationIndex];

            // Update timestamp
            notification.Timestamp = DateTime.UtcNow;
            // Two broadcasts of the same sample therefore carry different ids.
            notification.NotificationId = Guid.NewGuid().ToString();

            // Add counter to message if it's a dynamic one
            if (notification.Message.Contains("Job execution") || notification.Message.Contains("Execution"))
            {
                // Only samples 1 and 8 contain these markers. Their number, whatever an earlier run
                // left there, becomes this run's: on the fifth run sample 1's "#1" becomes "#5".
                notification.Message = Regex.Replace(notification.Message, @"#\d+", $"#{_notificationCounter}");
            }

            // The logged Scenario is the zero-based index, one less than the sample's number in
            // the list comments, e.g. index 4 for the refresh sample; activeCount is only logged
            // and does not decide who receives the message.
            _logger.LogInformation(
                "Sending SignalR notification #{NotificationNumber} (Scenario {Scenario}) to {ActiveUserCount} active users. Type: {Type}, Category: {Category}",
                _notificationCounter, notificationIndex, activeCount, notification.NotificationType,
                notification.Category);

            // Broadcast to all connected clients
            await _hubContext.Clients.All.SendAsync("notificationReceived", notification);

            // Reached only when SendAsync returned without throwing.
            _logger.LogInformation("SignalR notification #{NotificationNumber} sent successfully",
                _notificationCounter);
        }
        catch (Exception ex)
        {
            // Logged with the exception so the failure shows in this job's log before the rethrow
            // passes it on.
            _logger.LogError(ex, "Error executing SignalR notification job");
            throw; // Re-throw to let Hangfire handle the retry
        }
    }
}
