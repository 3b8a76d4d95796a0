namespace PribeVik.Domain.Entities.Core
{
    /// <summary>
    /// The audit, soft-delete and tenant columns that every entity carries.
    /// </summary>
    public abstract class BaseEntity
    {
        /// <summary>Gets or sets the owning tenant.</summary>
        public long TenantId { get; set; }

        /// <summary>Gets or sets a value indicating whether the record is soft-deleted.</summary>
        public bool IsDeleted { get; set; }

        /// <summary>Gets or sets the creation time (UTC).</summary>
        public DateTime CreatedDate { get; set; } = DateTime.UtcNow;

        /// <summary>Gets or sets the creating user.</summary>
        public long? CreatedBy { get; set; }

        /// <summary>Gets or sets the last modification time (UTC).</summary>
        public DateTime? ModifiedDate { get; set; }

        /// <summary>Gets or sets the last modifying user.</summary>
        public long? ModifiedBy { get; set; }
    }
}
