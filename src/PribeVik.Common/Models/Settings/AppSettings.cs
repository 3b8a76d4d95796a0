namespace PribeVik.Common.Models.Settings;

public class AppSettings
{
    /// <summary>The address of Facebook's Graph API, which checks Facebook access tokens.</summary>
    public string FacebookGraphUrl { get; set; } = "https://graph.facebook.com";
}
