/*
 * Builds templated emails for password reset, account setup and contact messages, then delivers
 * them over SMTP using settings stored per tenant. Each public method fills an EmailOptions with
 * recipients, subject and placeholder pairs, and renders the body by loading a named template
 * through EmailHelper and substituting the placeholders. The reset and setup emails first look up
 * the current tenant so their links point at its primary domain over https. Sending goes through
 * SendEmailWithTenantIdAsync, either with the current user's tenant or an explicit one. If that
 * tenant lacks SMTP host or username, the send is skipped without error and the public method
 * still returns true.
 */
using PribeVik.Application.Common.Interfaces;
using PribeVik.Application.Iam.Interfaces;
using PribeVik.Application.Ten.Interfaces;
using PribeVik.Common.Helpers;
using PribeVik.Common.Models.Options;
using PribeVik.Domain.Iam.Entities;
using MailKit.Security;
using Microsoft.Extensions.Options;
using MimeKit;
using static System.Web.HttpUtility;

namespace PribeVik.EmailIntegration
{
    public class EmailSender : IEmailSender
    {
        /// <summary>
        /// The current user's TenantId picks the tenant for both the link domain and the SMTP
        /// settings in every method except SendContactEmailForTenantAsync.
        /// </summary>
        private readonly ICurrentUserService _currentUserService;
        private readonly ITenantConfigurationService _tenantConfigurationService;
        private readonly ITenantService _tenantService;

        public EmailSender(ICurrentUserService currentUserService, ITenantConfigurationService tenantConfigurationService, ITenantService tenantService)
        {
            _currentUserService = currentUserService;
            _tenantConfigurationService = tenantConfigurationService;
            _tenantService = tenantService;
        }
        /// <summary>
        /// Returns true once SendEmail completes, including when sending was skipped for missing
        /// SMTP settings; SMTP failures propagate as exceptions instead.
        /// </summary>
        public async Task<bool> SendForgotPasswordEmail(User user, string token)
        {
            var tenant = await GetTenant(_currentUserService.TenantId);
            // Generate the reset password URL
            var customerFromUrl = "https://" + tenant.PrimaryDomain;
            var url = $"{customerFromUrl}/iam/authentication/reset-password?token={UrlEncode(token)}&email=" + UrlEncode(user.Email);
            // The user and tenant names are HTML-encoded because they land inside the HTML
            // template, while the URL is inserted as built.
            var emailOptions = new EmailOptions
            {
                ToEmails = new List<string> { user.Email },
                PlaceHolders = new List<KeyValuePair<string, string>>
                {   
                    new KeyValuePair<string, string>("{{URL}}", url),
                    new KeyValuePair<string, string>("{{USERNAME}}", HtmlEncode(user.FirstName)),
                    new KeyValuePair<string, string>("{{TENANTNAME}}", HtmlEncode(tenant.Name))
                },
                Subject = "Forgot Password",
            };
            emailOptions.Body = EmailHelper.ReplacePlaceHolder(EmailHelper.GetEmailBody("ForgotPassword"), emailOptions.PlaceHolders);
            await SendEmail(emailOptions);
            return true;
        }

        #region [-- private methods --]
        private async Task SendEmail(EmailOptions emailOptions)
        {
            // Always use tenant-specific SMTP settings
            await SendEmailWithTenantIdAsync(_currentUserService.TenantId, emailOptions);
        }

        /// <summary>
        /// Sends email using tenant-specific SMTP configuration.
        /// </summary>
        /// <param name="tenantId">The tenant ID.</param>
        /// <param name="emailOptions">The email options.</param>
        private async Task SendEmailWithTenantIdAsync(long tenantId, EmailOptions emailOptions)
        {
            // These defaults act as the "not configured" state: unless the tenant lookup
            // overwrites them, the host stays empty and the send is skipped below.
            var smtpHost = string.Empty;
            var smtpPort = 0;
            var smtpUserName = string.Empty;
            var smtpPassword = string.Empty;
            var smtpSenderAddress = string.Empty;
            var smtpEnableSsl = true;
            var fromName = string.Empty;

            // Try to get tenant configuration
            if (tenantId > 0)
            {
                var tenantConfigResponse = await _tenantConfigurationService.GetTenantConfigurationAsync(tenantId);
                if (tenantConfigResponse.IsSuccess && tenantConfigResponse.Result != null)
                {
                    var config = tenantConfigResponse.Result;
                    // Use tenant-specific SMTP settings if available
                    if (!string.IsNullOrWhiteSpace(config.SmtpHost) && !string.IsNullOrWhiteSpace(config.SmtpUserName))
                    {
                        smtpHost = config.SmtpHost;
                        // A port of zero or below falls back to 465, which also selects implicit
                        // SSL below when SSL is enabled.
                        smtpPort = config.SmtpPort > 0 ? config.SmtpPort : 465;
                        smtpUserName = config.SmtpUserName;
                        smtpPassword = config.SmtpPassword ?? string.Empty;
                        // Without a dedicated sender address, the SMTP username is used as the
                        // From address.
                        smtpSenderAddress = !string.IsNullOrWhiteSpace(config.SmtpSenderAddress)
                            ? config.SmtpSenderAddress
                            : config.SmtpUserName;
                        smtpEnableSsl = config.SmtpEnableSsl;
                        fromName = config.TenantName;
                    }
                }
            }

            // If no tenant SMTP settings, skip sending email
            if (string.IsNullOrEmpty(smtpHost) || smtpPort == 0)
            {
                // Log warning - SMTP not configured for this tenant
                Console.WriteLine($"SMTP not configured for TenantId: {tenantId}. Skipping send.");
                return;
            }

            var message = new MimeMessage();
            message.From.Add(new MailboxAddress(fromName, smtpSenderAddress));
            foreach (var email in emailOptions.ToEmails)
            {
                // MailboxAddress.Parse throws on a malformed address, which aborts the send before
                // any connection is opened.
                message.To.Add(MailboxAddress.Parse(email));
            }
            message.Subject = emailOptions.Subject;

            // The same rendered body fills both the HTML and plain-text parts, so the text part
            // carries the raw markup.
            var body = new BodyBuilder
            {
                HtmlBody = emailOptions.Body,
                TextBody = emailOptions.Body
            };

            // Add CC recipients
            foreach (var cc in emailOptions.CcEmails ?? Enumerable.Empty<string>())
            {
                message.Cc.Add(MailboxAddress.Parse(cc));
            }

            // Add attachments
            if (emailOptions.Attachments != null)
            {
                foreach (var filePath in emailOptions.Attachments)
                {
                    // Missing attachment files are left out with a warning rather than failing the
                    // whole message.
                    if (File.Exists(filePath))
                    {
                        body.Attachments.Add(filePath);
                    }
                    else
                    {
                        Console.WriteLine($"WARNING: Attachment not found: {filePath}");
                    }
                }
            }

            message.Body = body.ToMessageBody();

            using (var client = new MailKit.Net.Smtp.SmtpClient())
            {
                // SSL on port 465 uses SslOnConnect; SSL on any other port, such as 587, upgrades
                // with StartTls; with SSL disabled no encryption is used whatever the port.
                var secureSocketOptions = smtpEnableSsl && smtpPort == 465
                    ? SecureSocketOptions.SslOnConnect
                    : smtpEnableSsl
                        ? SecureSocketOptions.StartTls
                        : SecureSocketOptions.None;

                try
                {
                    // Connect, authenticate and send must run in this order on the same client,
                    // since MailKit requires an open connection before authentication and sending.
                    await client.ConnectAsync(smtpHost, smtpPort, secureSocketOptions);
                    await client.AuthenticateAsync(smtpUserName, smtpPassword);
                    await client.SendAsync(message);
                    await client.DisconnectAsync(true);
                    Console.WriteLine("email sent");
                }
                catch (Exception err)
                {
                    // The error is logged and rethrown so the caller sees the failure.
                    Console.WriteLine($"ERROR: {err.Message}");
                    await client.DisconnectAsync(true);
                    throw;
                }
                finally
                {
                    await client.DisconnectAsync(true);
                }
            }
        }

        /// <summary>
        /// Same flow as the reset email, but with the verify-email link, the SetupAccount template
        /// and a subject that includes the tenant name.
        /// </summary>
        public async Task<bool> SendUserRegistrationEmail(string email, string userName, string token)
        {
            var tenant = await GetTenant(_currentUserService.TenantId);
            // Generate the verification URL
            var customerFromUrl = "https://" + tenant.PrimaryDomain;
            var url = customerFromUrl + $"/iam/authentication/verify-email?token={UrlEncode(token)}&email=" + UrlEncode(email);

            var emailOptions = new EmailOptions
            {
                ToEmails = new List<string> { email },
                PlaceHolders = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("{{URL}}", url),
                    new KeyValuePair<string, string>("{{USERNAME}}", HtmlEncode(userName)),
                    new KeyValuePair<string, string>("{{TENANTNAME}}", HtmlEncode(tenant.Name))
                },
                Subject = "Welcome to " + tenant.Name + " ! Activate Your Account and Set Your Password",
            };
            emailOptions.Body = EmailHelper.ReplacePlaceHolder(EmailHelper.GetEmailBody("SetupAccount"), emailOptions.PlaceHolders);
            await SendEmail(emailOptions);
            return true;
        }

        /// <summary>
        /// The body is substituted into the ContactEmail template without HTML-encoding, and the
        /// recipient list is used as given without checks.
        /// </summary>
        public async Task<bool> SendContactEmail(List<string> users, string subject, string body)
        {
            var emailOptions = new EmailOptions
            {
                ToEmails = users,
                PlaceHolders = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("{{BODY}}", body)
                },
                Subject = subject,
            };
            emailOptions.Body = EmailHelper.ReplacePlaceHolder(EmailHelper.GetEmailBody("ContactEmail"), emailOptions.PlaceHolders);
            await SendEmail(emailOptions);
            return true;
        }

        public async Task<bool> SendContactEmailForTenantAsync(long tenantId, List<string> toEmails, string subject, string body)
        {
            // This is the only method that returns false: a non-positive tenant id or an empty or
            // null recipient list stops it before any template is loaded.
            if (tenantId <= 0 || toEmails == null || !toEmails.Any())
            {
                return false;
            }

            var emailOptions = new EmailOptions
            {
                ToEmails = toEmails,
                PlaceHolders = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("{{BODY}}", body ?? string.Empty)
                },
                Subject = subject
            };

            emailOptions.Body = EmailHelper.ReplacePlaceHolder(
                EmailHelper.GetEmailBody("ContactEmail"),
                emailOptions.PlaceHolders);

            // Uses the caller's tenant rather than the current user's, so both the SMTP settings
            // and the skip check follow that tenant.
            await SendEmailWithTenantIdAsync(tenantId, emailOptions);
            return true;
        }
        #endregion 

        /// <summary>
        /// Returns the tenant DTO from the tenant service, rewriting a primary domain of exactly
        /// "localhost" to "localhost:4200" so generated links include that port; other domains pass
        /// through unchanged.
        /// </summary>
        private async Task<Application.Ten.Services.Dtos.CreateTenantResDto> GetTenant(long tenantId)
        {
            var tenant = (await _tenantService.GetTenantByIdAsync(tenantId)).Result;
            if (tenant.PrimaryDomain == "localhost")
                tenant.PrimaryDomain = "localhost:4200";
            return tenant;
        }

    }
}
