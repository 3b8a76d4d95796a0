/*
 * Registers the notification services by binding the AzureNotificationHubSettings section, mapping
 * INotificationHub to the SignalR hub class, and adding SignalR with detailed errors and the JSON
 * protocol.
 */
using PribeVik.Application.Common.Interfaces;
using PribeVik.Common.Models.Settings;

using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace PribeVik.NotificationHub;

public static class DependencyInjection
{
    public static IServiceCollection ResolveNotificationDependency(this IServiceCollection services,
        IConfiguration configuration)
    {
        services.Configure<AzureNotificationHubSettings>(configuration.GetSection("AzureNotificationHubSettings"));
        
        // Each resolve gets a new hub object, but its connection maps are static, so every
        // instance sees the same connections.
        services.AddTransient<INotificationHub, SignalrHub>();

        services.AddSignalR(options =>
        {
            options.EnableDetailedErrors = true;
        }).AddJsonProtocol();

        return services;
    }
}
