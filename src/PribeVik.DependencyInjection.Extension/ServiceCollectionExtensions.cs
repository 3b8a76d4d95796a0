/*
 * Registers the identity layer's current-user service as the application's interface, creating one
 * instance per dependency-injection scope.
 */
using Microsoft.Extensions.DependencyInjection;

namespace PribeVik.DependencyInjection.Extension;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection ConfigureCommonInfrastructure(this IServiceCollection services)
    {
        services.AddScoped<PribeVik.Application.Iam.Interfaces.ICurrentUserService, PribeVik.Identity.CurrentUserService>();

        // Returning the collection lets calls be chained.
        return services;
    }
}
