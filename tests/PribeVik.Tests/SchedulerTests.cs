/*
 * Jobs are created through IScheduler in a test scope, then inspected through a storage connection
 * on the host's own Hangfire storage by state name, target method and positional arguments. Jobs
 * due a second ahead are polled until the host's server marks them Succeeded, and jobs due in days
 * are only checked for their stored state.
 */
using Hangfire;
using Hangfire.Storage;
using Microsoft.Extensions.DependencyInjection;
using PribeVik.Application.Common.Interfaces;

namespace PribeVik.Tests;

/// <summary>
/// Jobs run on the program's own Hangfire server, on PostgreSQL; with default options a job is
/// picked up some seconds after its time, so the waits are generous.
/// </summary>
public class SchedulerTests
{
    private readonly IScheduler _scheduler = TestHost.Scope().Get<IScheduler>();
    /// <summary>
    /// This connection reads the same storage the host's server writes to, so it sees the states
    /// that server sets.
    /// </summary>
    private readonly IStorageConnection _jobs = TestHost.Factory.Services.GetRequiredService<JobStorage>().GetConnection();

    /// <summary>
    /// Gives null when the id is unknown or the job has no state yet.
    /// </summary>
    private string? State(string jobId) => _jobs.GetStateData(jobId)?.Name;

    private async Task WaitForStateAsync(string jobId, string state)
    {
        // Polls every 250 ms for up to 240 tries, about a minute, and stops early on a match. On
        // timeout the assert below reports the last state seen.
        for (var i = 0; i < 240 && State(jobId) != state; i++) await Task.Delay(250);
        Assert.Equal(state, State(jobId));
    }

    [Fact]
    public async Task A_scheduled_job_runs_NotifyUsers_with_its_title_and_description_at_its_time()
    {
        // The job is due one second from now. Its arguments are stored by position: index 1 is the
        // title and index 2 is the description.
        var jobId = await _scheduler.Schedule(DateTime.Now.AddSeconds(1), [7], "Meeting", "Room 4", 12, "meeting", 7);

        Assert.Equal("Scheduled", State(jobId));
        var job = _jobs.GetJobData(jobId)!.Job;
        Assert.Equal((nameof(IScheduler.NotifyUsers), "Meeting", "Room 4"), (job.Method.Name, job.Args[1], job.Args[2]));
        await WaitForStateAsync(jobId, "Succeeded");
    }

    [Fact]
    public async Task Updating_a_schedule_deletes_the_old_job_and_answers_a_new_one()
    {
        var oldId = await _scheduler.Schedule(DateTime.Now.AddDays(1), [1], "Old", "d", null, "x", 1);

        var newId = await _scheduler.UpdateSchedule(oldId, DateTime.Now.AddDays(2), [1], "New", "d", null, "x", 1);

        Assert.NotEqual(oldId, newId);
        // The replaced job stays in storage in the Deleted state rather than disappearing.
        Assert.Equal(("Deleted", "Scheduled"), (State(oldId), State(newId)));
        Assert.Equal("New", _jobs.GetJobData(newId)!.Job.Args[1]);
    }

    [Fact]
    public async Task AddOrUpdate_registers_a_recurring_job_and_DeleteJob_removes_it_and_the_one_off_job()
    {
        var recurringId = TestHost.Unique("recurring");
        var oneOffId = await _scheduler.Schedule(DateTime.Now.AddDays(1), [1], "One-off", "d", null, "x", 1);

        _scheduler.AddOrUpdate(recurringId, [1, 2], "Every day", 5, "x", 1, Cron.Daily());
        Assert.Contains(_jobs.GetRecurringJobs(), j => j.Id == recurringId && j.Job.Args[1] as string == "Updated Title");

        // Both ids go in one call: the one-off id and the recurring id are removed together, and
        // the call answers true.
        Assert.True(_scheduler.DeleteJob(oneOffId, recurringId));
        Assert.DoesNotContain(_jobs.GetRecurringJobs(), j => j.Id == recurringId);
        Assert.Equal("Deleted", State(oneOffId));
    }

    [Fact]
    public async Task Enqueued_placeholders_run_and_a_continuation_waits_for_its_parent()
    {
        var parentId = await _scheduler.Schedule(DateTime.Now.AddSeconds(1), [1], "Parent", "d", null, "x", 1);
        // The continuation stays Awaiting until the parent succeeds, and the parent is not due for
        // another second.
        var continuationId = await _scheduler.ContinueJobWith(parentId, TimeSpan.Zero, ["1"], "after");
        var enqueuedId = await _scheduler.Enqueue(["1"], "now");

        // This is checked at once, before the parent can have run.
        Assert.Equal("Awaiting", State(continuationId));
        // The enqueued job runs first because it has no due time. The continuation is waited for
        // last, after its parent has succeeded.
        await WaitForStateAsync(enqueuedId, "Succeeded");
        await WaitForStateAsync(parentId, "Succeeded");
        await WaitForStateAsync(continuationId, "Succeeded");
    }
}
