using Hangfire;
using Hangfire.PostgreSql;
using PribeVik.Application.Common.Interfaces;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace PribeVik.Scheduler;

public static class DependencyInjection
{
    public static IServiceCollection ResolveSchedulerDependency(this IServiceCollection services,
        IConfiguration configuration)
    {
        services.AddTransient<IScheduler, Scheduler>();
        services.AddTransient<SignalRNotificationJob>();

        // Hangfire job storage lives in the PostgreSQL database named by the "DefaultConnection"
        // connection string, so scheduled and recurring jobs persist across restarts.
        services.AddHangfire(x => x.UsePostgreSqlStorage(o => o.UseNpgsqlConnection(configuration.GetConnectionString("DefaultConnection"))));
        // Registers the in-process server that picks up and runs the stored jobs.
        services.AddHangfireServer();
        
        return services;
    }
}
