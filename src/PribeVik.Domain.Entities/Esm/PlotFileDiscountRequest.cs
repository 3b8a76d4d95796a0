namespace PribeVik.Domain.Entities.Esm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Common.Enums;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// PlotFileDiscountRequest - discount request requiring approval workflow
    /// </summary>
    [Table("PlotFileDiscountRequest", Schema = "Esm")]
    public class PlotFileDiscountRequest : BaseEntity, IEntity, IHasCreationTime, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Reference to the PlotFile receiving discount
        /// </summary>
        public long PlotFileId { get; set; }
        /// <summary>
        /// InstallmentNumber is a plain int, and DiscountAmount is always stored. DiscountPercent
        /// is nullable and uses decimal(5,2), which holds at most 999.99. The 0 to 100 range in its
        /// comment is not enforced by the column. A Voucher can refer back to this request through
        /// Voucher.PlotFileDiscountRequestId.
        /// </summary>
        [ForeignKey(nameof(PlotFileId))]
        public virtual PlotFile PlotFile { get; set; } = null!;

        /// <summary>
        /// Installment number for the discount
        /// </summary>
        public int InstallmentNumber { get; set; }

        /// <summary>
        /// Discount amount to apply
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal DiscountAmount { get; set; }

        /// <summary>
        /// Discount percentage (0.00-100.00)
        /// </summary>
        [Column(TypeName = "decimal(5,2)")]
        public decimal? DiscountPercent { get; set; }

        /// <summary>
        /// Reason for discount
        /// </summary>
        [MaxLength(500)]
        public string? DiscountReason { get; set; }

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
