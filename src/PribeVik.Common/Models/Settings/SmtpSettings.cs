namespace PribeVik.Common.Models.Settings;

/// <summary>Bound from the "SmtpSettings" section; no code reads its values yet.</summary>
public class SmtpSettings
{
}
