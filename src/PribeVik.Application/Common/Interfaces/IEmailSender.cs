/*
 * Contract for sending account e-mails (password reset, registration) and contact e-mails; each
 * call yields a bool, and one contact variant takes a tenant id.
 */
using PribeVik.Domain.Iam.Entities;

namespace PribeVik.Application.Common.Interfaces;

public interface IEmailSender
{
    Task<bool> SendForgotPasswordEmail(User user, string token);

    Task<bool> SendUserRegistrationEmail(string email, string userName, string token);

    Task<bool> SendContactEmail(List<string> users, string subject, string body);

    Task<bool> SendContactEmailForTenantAsync(long tenantId, List<string> toEmails, string subject, string body);
}
