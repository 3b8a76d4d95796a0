/*
 * Sets up and starts the web host. It registers the PostgreSQL DbContext, the generic repository,
 * the tenant services, the AppSettings binding and a chain of infrastructure registrations. It
 * then builds the app, creates the schema, adds the authentication and authorization middleware,
 * maps the SignalR hub and schedules a recurring Hangfire job.
 */
using Hangfire;
using Microsoft.EntityFrameworkCore;
using PribeVik.Api.Data;
using PribeVik.Application.Common.Interfaces;
using PribeVik.Application.Ten.Interfaces;
using PribeVik.Application.Ten.Services;
using PribeVik.Common.Models.Settings;
using PribeVik.DependencyInjection.Extension;
using PribeVik.EmailIntegration;
using PribeVik.Identity;
using PribeVik.NotificationHub;
using PribeVik.Scheduler;
using PribeVik.StorageProvider;

var builder = WebApplication.CreateBuilder(args);
var configuration = builder.Configuration;

builder.Services.AddHttpContextAccessor();
builder.Services.AddDbContext<PribeVikDbContext>(o => o.UseNpgsql(configuration.GetConnectionString("DefaultConnection")));
// Open-generic registration: any IRepository<X> resolves to Repository<X>, scoped so it shares the
// request's DbContext.
builder.Services.AddScoped(typeof(IRepository<>), typeof(Repository<>));
builder.Services.AddScoped<ITenantService, TenantService>();
builder.Services.AddScoped<ITenantConfigurationService, TenantConfigurationService>();
builder.Services.Configure<AppSettings>(configuration.GetSection(nameof(AppSettings)));
builder.Services.ConfigureCommonInfrastructure()
    .AddIdentityAuthorization(configuration)
    .ResolveEmailDependency(configuration)
    .ResolveNotificationDependency(configuration)
    .ResolveSchedulerDependency(configuration)
    .ResolveStorageDependency(configuration);

var app = builder.Build();

// The schema must exist before Hangfire creates its own tables, or EnsureCreated does nothing.
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<PribeVikDbContext>().Database.EnsureCreated();
}

// Authentication must come first so that authorization sees the signed-in user.
app.UseAuthentication();
app.UseAuthorization();
app.MapHub<SignalrHub>("/hub");
// Using the job type's name as the id means each start updates the same recurring job instead of
// adding another one.
app.Services.GetRequiredService<IRecurringJobManager>()
    .AddOrUpdate<SignalRNotificationJob>(nameof(SignalRNotificationJob), job => job.ExecuteAsync(), Cron.Minutely());

app.Run();

public partial class Program;
