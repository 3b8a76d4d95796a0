namespace PribeVik.Domain.Entities.Esm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Common.Enums;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;
    using PribeVik.Domain.Entities.Crm;

    /// <summary>
    /// PlotFileTransferRequest - plot ownership transfer request (customer-to-customer)
    /// </summary>
    [Table("PlotFileTransferRequest", Schema = "Esm")]
    public class PlotFileTransferRequest : BaseEntity, IEntity, IHasCreationTime, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Reference to the PlotFile being transferred
        /// </summary>
        public long PlotFileId { get; set; }
        /// <summary>
        /// The transfer concerns one plot. FromCustomerId and ToCustomerId are separate required
        /// keys to Customer, and nothing here stops them from being equal.
        /// </summary>
        [ForeignKey(nameof(PlotFileId))]
        public virtual PlotFile PlotFile { get; set; } = null!;

        /// <summary>
        /// Current owner - FromCustomer ID
        /// </summary>
        public long FromCustomerId { get; set; }
        /// <summary>
        /// This is the primary current owner. Further sellers go in FromCustomerIdsAdditional as
        /// text. Any code that lists every seller must read both this key and that field.
        /// </summary>
        [ForeignKey(nameof(FromCustomerId))]
        public virtual Customer FromCustomer { get; set; } = null!;

        /// <summary>
        /// New owner - ToCustomer ID
        /// </summary>
        public long ToCustomerId { get; set; }
        /// <summary>
        /// This is the primary new owner, backed by a second required key to Customer. Two required
        /// keys to one table can give multiple cascade paths on delete, so at least one of them may
        /// need a restricted delete.
        /// </summary>
        [ForeignKey(nameof(ToCustomerId))]
        public virtual Customer ToCustomer { get; set; } = null!;

        /// <summary>
        /// Optional: Updated next of kin for the new ToCustomer
        /// </summary>
        public long? CustomerNextOfKinId { get; set; }
        /// <summary>
        /// This key is optional and is only set when the new owner's next of kin changes. When it
        /// is null, the existing next of kin is left as it is.
        /// </summary>
        [ForeignKey(nameof(CustomerNextOfKinId))]
        public virtual CustomerRelationship? CustomerNextOfKin { get; set; }

        /// <summary>
        /// Multiple "From" customers as JSON array
        /// </summary>
        [MaxLength(500)]
        public string? FromCustomerIdsAdditional { get; set; }

        /// <summary>
        /// Multiple "To" customers as JSON array
        /// </summary>
        [MaxLength(500)]
        public string? ToCustomerIdsAdditional { get; set; }

        /// <summary>
        /// Approval Request Status (Pending, Approved, Rejected)
        /// </summary>
        public ApprovalRequestStatus Status { get; set; }

        /// <summary>
        /// Remarks from requester
        /// </summary>
        [MaxLength(2000)]
        public string? RequestRemarks { get; set; }

        /// <summary>
        /// Requester User ID
        /// </summary>
        public long? RequestedBy { get; set; }

        /// <summary>
        /// Requested Date Time
        /// </summary>
        public DateTime? RequestedAt { get; set; }

        /// <summary>
        /// Approver User ID
        /// </summary>
        public long? ApprovedBy { get; set; }

        /// <summary>
        /// Approved Date Time
        /// </summary>
        public DateTime? ApprovedAt { get; set; }

        /// <summary>
        /// Approval remarks
        /// </summary>
        [MaxLength(2000)]
        public string? ApprovedRemarks { get; set; }

        /// <summary>
        /// Rejector User ID
        /// </summary>
        public long? RejectedBy { get; set; }

        /// <summary>
        /// Rejected Date Time
        /// </summary>
        public DateTime? RejectedAt { get; set; }

        /// <summary>
        /// Rejection remarks
        /// </summary>
        [MaxLength(2000)]
        public string? RejectedRemarks { get; set; }
    }
}
