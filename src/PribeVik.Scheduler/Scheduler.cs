/*
 * Turns IScheduler calls into Hangfire jobs: one-off delayed and recurring jobs that invoke
 * NotifyUsers with the given recipients and text, plus continuation, enqueue, replace and delete
 * operations on Hangfire's storage.
 */
using PribeVik.Application.Common.Interfaces;
using Hangfire;

namespace PribeVik.Scheduler
{
    public class Scheduler : IScheduler
    {
        private readonly INotificationHub _notificationService;
        
        public Scheduler(INotificationHub notificationService)
        {
            _notificationService = notificationService;
        }


        public void AddOrUpdate(string jobId, List<int> userIds, string message, long? entityId, string identifier,
            int currentUserId, string cron)
        {
            // Reusing an existing jobId replaces that recurring job's cron and arguments; each run
            // passes the title "Updated Title" and isForReminder false.
            Hangfire.RecurringJob.AddOrUpdate(jobId, () => NotifyUsers(userIds, "Updated Title", message, entityId,
                identifier, currentUserId, false), cron);
        }

        public Task<string> ContinueJobWith(string parentJobId, TimeSpan triggerTimeSpan, List<string> userIds,
            string message)
        {
            // The continuation waits for parentJobId to reach the Succeeded state and then runs a
            // zero-length delay.
            return Task.FromResult(BackgroundJob.ContinueJobWith(parentJobId, () => Task.Delay(0),
                JobContinuationOptions.OnlyOnSucceededState));
        }

        public Task<string> Enqueue(List<string> userIds, string message)
        {
            return Task.FromResult(BackgroundJob.Enqueue(() => Task.Delay(0)));
        }

        public async Task<string> Schedule(DateTime dateTime, List<int> userIds, string title, string description,
            long? entityId, string identifier, int currentUserId, bool isForReminder = false)
        {
            try
            {
                Console.WriteLine($"Scheduler Set for Time: {dateTime} | Title: {title} | Description: {description}");
                // Hangfire serializes the lambda's arguments now, so later changes to userIds or
                // the other values do not reach the stored job.
                var jobId =
                    BackgroundJob.Schedule(
                        () => NotifyUsers(userIds, title, description, entityId, identifier, currentUserId,
                            isForReminder),
                        dateTime);
                Console.WriteLine("Job scheduled with ID: " + jobId);
                return await Task.FromResult(jobId);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error scheduling job: " + ex.Message);
                throw;
            }
        }

        public async Task<string> UpdateSchedule(string jobId, DateTime newDateTime, List<int> userIds, string title,
            string description, long? entityId, string identifier, int currentUserId)
        {
            // The old job is deleted before a new one is created, so the returned id is a new one;
            // the replacement always has isForReminder false.
            BackgroundJob.Delete(jobId);
            return await Schedule(newDateTime, userIds, title, description, entityId, identifier, currentUserId);
        }

        public async Task NotifyUsers(List<int> userIds, string title, string description, long? entityId,
            string identifier, int currentUserId, bool isForReminder = false)
        { 
            Console.WriteLine("Scheduler Hit for Title: " + title + " | description: " + description);
        }

        public bool DeleteJob(string jobId, string recurringId)
        {
            // A missing recurringId is a no-op; the boolean reports only whether the one-off job
            // was deleted.
            RecurringJob.RemoveIfExists(recurringId);
            return BackgroundJob.Delete(jobId);
        }
    }
}
