namespace PribeVik.Common.Models.Options;

/// <summary>
/// One e-mail to send: recipients, subject, body and the placeholders filled into its template.
/// </summary>
public class EmailOptions
{
    public List<string> ToEmails { get; set; } = new();
    public List<string>? CcEmails { get; set; }
    public List<string>? Attachments { get; set; }
    public List<KeyValuePair<string, string>> PlaceHolders { get; set; } = new();
    public string Subject { get; set; } = string.Empty;
    public string Body { get; set; } = string.Empty;
}
