namespace PribeVik.Application.Ten.Services.Dtos;

/// <summary>
/// A tenant's SMTP configuration, with the tenant's name as the sender's name.
/// </summary>
public class TenantConfigurationDto
{
    public string? SmtpHost { get; set; }
    public int SmtpPort { get; set; }
    public string? SmtpUserName { get; set; }
    public string? SmtpPassword { get; set; }
    public string? SmtpSenderAddress { get; set; }
    public bool SmtpEnableSsl { get; set; }
    public string TenantName { get; set; } = string.Empty;
}
