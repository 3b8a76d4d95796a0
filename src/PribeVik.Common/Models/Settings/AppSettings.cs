namespace PribeVik.Common.Models.Settings;

public class AppSettings
{
    /// <summary>The address of Facebook's Graph API, which checks Facebook access tokens.</summary>
    public string FacebookGraphUrl { get; set; } = "https://graph.facebook.com";

    /// <summary>The OpenID Connect authority whose published keys sign Google ID tokens.</summary>
    public string GoogleAuthority { get; set; } = "https://accounts.google.com";

    /// <summary>This application's Google client id, the audience its ID tokens must name.</summary>
    public string GoogleClientId { get; set; } = string.Empty;

    /// <summary>The OpenID Connect authority whose published keys sign Microsoft ID tokens.</summary>
    public string MicrosoftAuthority { get; set; } = "https://login.microsoftonline.com/common/v2.0";

    /// <summary>This application's Microsoft client id, the audience its ID tokens must name.</summary>
    public string MicrosoftClientId { get; set; } = string.Empty;
}
