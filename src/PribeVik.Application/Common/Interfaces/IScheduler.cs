/*
 * Contract for background jobs that notify users. It covers recurring jobs run on a cron
 * expression, continuations after a parent job, immediate enqueues, one-off schedules that can be
 * moved, and deletion by job id and recurring id.
 */
namespace PribeVik.Application.Common.Interfaces;

public interface IScheduler
{
    void AddOrUpdate(string jobId, List<int> userIds, string message, long? entityId, string identifier,
        int currentUserId, string cron);

    /// <summary>
    /// User ids are strings here and in Enqueue, but ints in the other methods.
    /// </summary>
    Task<string> ContinueJobWith(string parentJobId, TimeSpan triggerTimeSpan, List<string> userIds, string message);

    Task<string> Enqueue(List<string> userIds, string message);

    Task<string> Schedule(DateTime dateTime, List<int> userIds, string title, string description,
        long? entityId, string identifier, int currentUserId, bool isForReminder = false);

    Task<string> UpdateSchedule(string jobId, DateTime newDateTime, List<int> userIds, string title,
        string description, long? entityId, string identifier, int currentUserId);

    Task NotifyUsers(List<int> userIds, string title, string description, long? entityId,
        string identifier, int currentUserId, bool isForReminder = false);

    bool DeleteJob(string jobId, string recurringId);
}
