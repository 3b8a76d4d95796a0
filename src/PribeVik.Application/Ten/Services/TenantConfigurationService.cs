/*
 * Reads a tenant's SMTP settings by joining its configuration row to the tenant row, which
 * supplies the sender name. The result is wrapped in a Response whose success flag tells whether a
 * row was found.
 */
using Microsoft.EntityFrameworkCore;
using PribeVik.Application.Common.Interfaces;
using PribeVik.Application.Ten.Interfaces;
using PribeVik.Application.Ten.Services.Dtos;
using PribeVik.Common.Models.Responses;
using PribeVik.Domain.Ten.Entities;

namespace PribeVik.Application.Ten.Services;

public class TenantConfigurationService(
    IRepository<TenantConfiguration> configurationRepository,
    IRepository<Tenant> tenantRepository) : ITenantConfigurationService
{
    public async Task<Response<TenantConfigurationDto>> GetTenantConfigurationAsync(long tenantId)
    {
        // The soft-delete query filter applies to both sides of this inner join, so a deleted
        // tenant or a deleted configuration yields no row. If several configuration rows match,
        // FirstOrDefault takes one of them in no set order.
        var configuration = await (
            from c in configurationRepository.TableNoTracking
            join t in tenantRepository.TableNoTracking on c.TenantId equals t.Id
            where c.TenantId == tenantId
            select new TenantConfigurationDto
            {
                SmtpHost = c.SmtpHost,
                SmtpPort = c.SmtpPort,
                SmtpUserName = c.SmtpUserName,
                SmtpPassword = c.SmtpPassword,
                SmtpSenderAddress = c.SmtpSenderAddress,
                SmtpEnableSsl = c.SmtpEnableSsl,
                TenantName = t.Name
            }).FirstOrDefaultAsync();

        // A missing row gives IsSuccess false, the "not found" message and a null Result, rather
        // than an exception.
        return new Response<TenantConfigurationDto>
        {
            IsSuccess = configuration != null,
            Message = configuration != null ? "Tenant configuration found" : "Tenant configuration not found",
            Result = configuration
        };
    }
}
