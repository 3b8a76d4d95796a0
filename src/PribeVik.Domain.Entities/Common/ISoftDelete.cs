namespace PribeVik.Domain.Common
{
    public interface ISoftDelete
    {
        /// <summary>Gets or sets whether the record is soft-deleted.</summary>
        bool IsDeleted { get; set; }
    }
}
