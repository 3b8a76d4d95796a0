namespace PribeVik.NotificationHub;

/// <summary>
/// Represents information about a connected user for targeted notification delivery
/// </summary>
public class UserConnectionInfo
{
    /// <summary>
    /// User ID from the database
    /// </summary>
    public long UserId { get; set; }
    
    /// <summary>
    /// Tenant ID from the JWT token
    /// </summary>
    public long TenantId { get; set; }
    
    /// <summary>
    /// SignalR Connection ID for this user
    /// </summary>
    public string ConnectionId { get; set; } = string.Empty;
    
    /// <summary>
    /// User's username
    /// </summary>
    public string UserName { get; set; } = string.Empty;
    
    /// <summary>
    /// User's email address
    /// </summary>
    public string? Email { get; set; }
    
    /// <summary>
    /// User's first name
    /// </summary>
    public string? FirstName { get; set; }
    
    /// <summary>
    /// User's last name
    /// </summary>
    public string? LastName { get; set; }
    
    /// <summary>
    /// Full display name combining first and last name, or username if names are not available
    /// </summary>
    public string DisplayName
    {
        get
        {
            // Falls back to UserName only when both names are null, empty or whitespace; a single
            // usable name is enough to skip the fallback.
            if (string.IsNullOrWhiteSpace(FirstName) && string.IsNullOrWhiteSpace(LastName))
                return UserName;
            // Trim removes the gap left by a missing part: FirstName "Ana" with LastName null
            // gives "Ana ", returned as "Ana".
            return $"{FirstName} {LastName}".Trim();
        }
    }
    
    /// <summary>
    /// Timestamp when the connection was established
    /// </summary>
    public DateTime ConnectedAt { get; set; } = DateTime.UtcNow;
}
