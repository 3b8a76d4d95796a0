namespace PribeVik.Domain.Entities.Esm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Common.Enums;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// PlotFileRefundRequest - refund request requiring approval workflow
    /// </summary>
    [Table("PlotFileRefundRequest", Schema = "Esm")]
    public class PlotFileRefundRequest : BaseEntity, IEntity, IHasCreationTime, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Reference to the PlotFile for refund
        /// </summary>
        public long PlotFileId { get; set; }
        /// <summary>
        /// RefundAmount is nullable, so a refund request may be stored before the amount is known.
        /// Code that totals refunds must treat null as no amount, not as zero paid.
        /// </summary>
        [ForeignKey(nameof(PlotFileId))]
        public virtual PlotFile PlotFile { get; set; } = null!;

        /// <summary>
        /// Refund amount
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal? RefundAmount { get; set; }

        /// <summary>
        /// Reason for refund
        /// </summary>
        [MaxLength(500)]
        public string? RefundReason { get; set; }

        /// <summary>
        /// Approval Request Status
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
