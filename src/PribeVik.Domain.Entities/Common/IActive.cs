namespace PribeVik.Domain.Common
{
    public interface IActive
    {
        /// <summary>Gets or sets whether the record is active.</summary>
        bool IsActive { get; set; }
    }
}
