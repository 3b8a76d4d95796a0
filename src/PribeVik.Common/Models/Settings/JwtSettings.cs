namespace PribeVik.Common.Models.Settings;

public class JwtSettings
{
    /// <summary>The signing secret: at least 32 ASCII characters.</summary>
    public string Secret { get; set; } = string.Empty;
}
