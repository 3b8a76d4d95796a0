/*
 * Registers the email sender as a transient service and binds three configuration sections to
 * their settings types, returning the same collection so the call can be chained during startup.
 */
using PribeVik.Application.Common.Interfaces;
using PribeVik.Common.Models.Settings;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace PribeVik.EmailIntegration
{
    public static class DependencyInjection
    {
        public static IServiceCollection ResolveEmailDependency(this IServiceCollection services, IConfiguration configuration)
        {
            // Register the email sender
            services.AddTransient<IEmailSender, EmailSender>();

            // Bind and register SMTP settings from configuration
            services.Configure<SmtpSettings>(configuration.GetSection("SmtpSettings"));
            // Each Configure call binds by section name, so a missing or renamed section leaves
            // that settings object at its default values.
            services.Configure<EmailSendingSettings>(configuration.GetSection("EmailSendingSettings"));
            services.Configure<FileAccessSettings>(configuration.GetSection("FileAccessSettings"));
            return services;
        }
    }
}
