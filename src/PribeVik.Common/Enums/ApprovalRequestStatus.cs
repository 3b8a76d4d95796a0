namespace PribeVik.Common.Enums;

/// <summary>
/// The state of an approval request.
/// </summary>
public enum ApprovalRequestStatus
{
    Pending = 0,
    Approved = 1,
    Rejected = 2
}
