namespace PribeVik.Common.Models.Settings;

/// <summary>Bound from the "AzureNotificationHubSettings" section; no code reads its values yet.</summary>
public class AzureNotificationHubSettings
{
}
