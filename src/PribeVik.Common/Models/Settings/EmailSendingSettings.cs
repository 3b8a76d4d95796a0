namespace PribeVik.Common.Models.Settings;

/// <summary>Bound from the "EmailSendingSettings" section; no code reads its values yet.</summary>
public class EmailSendingSettings
{
}
