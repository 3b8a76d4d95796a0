namespace PribeVik.Domain.Entities.Esm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Common.Enums;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// PlotFileBookingRequest - booking assignment request requiring approval workflow
    /// </summary>
    [Table("PlotFileBookingRequest", Schema = "Esm")]
    public class PlotFileBookingRequest : BaseEntity, IEntity, IHasCreationTime, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Reference to the PlotFile being booked
        /// </summary>
        public long PlotFileId { get; set; }
        /// <summary>
        /// Each booking request points at exactly one plot. Nothing here stops several open
        /// requests for the same plot, so uniqueness of pending requests has to be enforced
        /// elsewhere.
        /// </summary>
        [ForeignKey(nameof(PlotFileId))]
        public virtual PlotFile PlotFile { get; set; } = null!;

        /// <summary>
        /// List of Customer IDs as JSON/CSV format
        /// </summary>
        [Column(TypeName = "nvarchar(max)")]
        public string? CustomerIdsJson { get; set; }

        /// <summary>
        /// Generated sequential booking number
        /// </summary>
        [Required]
        [MaxLength(80)]
        public string BookingNo { get; set; } = null!;

        /// <summary>
        /// Date of the booking
        /// </summary>
        public DateTime BookingDate { get; set; }

        /// <summary>
        /// Date when installment payments should start
        /// </summary>
        public DateTime InstallmentStartDate { get; set; }

        /// <summary>
        /// Form/Application number (optional)
        /// </summary>
        public string? FormNumber { get; set; }

        /// <summary>
        /// Free text notes reference
        /// </summary>
        public string? NotesRef { get; set; }

        /// <summary>
        /// Base price for the plot size
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal SizeBasePrice { get; set; }

        /// <summary>
        /// Accumulated premium charges
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal PremiumAmount { get; set; }

        /// <summary>
        /// Gross price = SizeBasePrice + PremiumAmount
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal GrossPrice { get; set; }

        /// <summary>
        /// Direct discount amount
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal DiscountAmount { get; set; }

        /// <summary>
        /// Fixed processing charge
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal ProcessingFee { get; set; }

        /// <summary>
        /// Final net price after adjustments
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal NetSalePrice { get; set; }

        /// <summary>
        /// Discount as percentage (0.00-100.00)
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal DiscountPercent { get; set; }

        /// <summary>
        /// Reason for discount (mandatory if discount is non-zero)
        /// </summary>
        public string? DiscountReason { get; set; }

        /// <summary>
        /// User ID of who approved the discount (optional)
        /// </summary>
        public long? DiscountApprovedByUserId { get; set; }

        /// <summary>
        /// Referral details (free text)
        /// </summary>
        public string? RefferalDetails { get; set; }

        /// <summary>
        /// Special notes for the booking
        /// </summary>
        [MaxLength(500)]
        public string? Notes { get; set; }

        /// <summary>
        /// Reference to next of kin customer relationship
        /// </summary>
        public long? CustomerNextOfKinId { get; set; }

        /// <summary>
        /// Booking creation status (draft or final)
        /// </summary>
        public long BookingStatusId { get; set; }

        /// <summary>
        /// Reference to applicable dealer (optional)
        /// </summary>
        public long? DealerId { get; set; }

        /// <summary>
        /// Reference to applicable salesperson (optional)
        /// </summary>
        public long? SalePersonId { get; set; }

        /// <summary>
        /// Payment plan configuration reference
        /// </summary>
        public long PaymentPlanId { get; set; }

        /// <summary>Gets or sets a value indicating whether record is active.</summary>
        public bool IsActive { get; set; } = true;

        // ========== Approval Fields ==========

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
