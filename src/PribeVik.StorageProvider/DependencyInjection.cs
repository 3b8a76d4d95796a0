/*
 * Registers StorageService as the IStorageService implementation and binds StorageSettings from
 * the configuration section of the same name; the transient lifetime gives every resolution a new
 * service with its own blob client.
 */
using PribeVik.Application.Common.Interfaces;
using PribeVik.Common.Models.Settings;
using PribeVik.StorageProvider;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace PribeVik.StorageProvider
{
    public static class DependencyInjection
    {
        public static IServiceCollection ResolveStorageDependency(this IServiceCollection services, IConfiguration configuration)
        {
            services.AddTransient<IStorageService, StorageService>();
            services.Configure<StorageSettings>(configuration.GetSection(nameof(StorageSettings)));
            return services;
        }
    }
}
