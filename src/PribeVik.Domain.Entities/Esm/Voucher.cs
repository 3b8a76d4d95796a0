namespace PribeVik.Domain.Entities.Esm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// Voucher - payment voucher for bookings
    /// </summary>
    [Table("Voucher", Schema = "Esm")]
    public class Voucher : BaseEntity, IEntity, IHasCreationTime, IActive, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Unique voucher number
        /// </summary>
        [Required]
        [MaxLength(80)]
        public string VoucherNo { get; set; } = null!;

        /// <summary>
        /// Installment sequence number (1..n), optional for special vouchers
        /// </summary>
        public int? SeqNo { get; set; }

        /// <summary>
        /// Installment due date
        /// </summary>
        public DateTime DueDate { get; set; }

        /// <summary>
        /// Voucher amount
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal Amount { get; set; }

        /// <summary>
        /// Discount amount applied to this voucher
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal? Discount { get; set; }

        /// <summary>
        /// Date when discount was applied
        /// </summary>
        public DateTime? DiscountAppliedDate { get; set; }

        /// <summary>
        /// Penalty amount (calculated from installment settings)
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal? Penalty { get; set; }

        /// <summary>
        /// Date when penalty was applied
        /// </summary>
        public DateTime? PenaltyAppliedDate { get; set; }

        /// <summary>
        /// Reference to voucher type
        /// </summary>
        public long VoucherTypeId { get; set; }
        /// <summary>
        /// This key is required, so every voucher must have a VoucherType row. Types are master
        /// data and are kept in the database, not in an enum.
        /// </summary>
        [ForeignKey(nameof(VoucherTypeId))]
        public virtual VoucherType VoucherType { get; set; } = null!;

        /// <summary>
        /// Reference to voucher status
        /// </summary>
        public long VoucherStatusId { get; set; }
        /// <summary>
        /// This key is required and holds the voucher's lifecycle state. The state names come from
        /// the VoucherStatus table, so code should not hard-code ids that depend on seed order.
        /// </summary>
        [ForeignKey(nameof(VoucherStatusId))]
        public virtual VoucherStatus VoucherStatus { get; set; } = null!;

        /// <summary>
        /// Reference to booking
        /// </summary>
        public long BookingId { get; set; }
        /// <summary>
        /// Every voucher belongs to exactly one booking. SeqNo orders the installments within that
        /// booking and is null for special vouchers, so code that sorts by SeqNo must place nulls
        /// on purpose.
        /// </summary>
        [ForeignKey(nameof(BookingId))]
        public virtual Booking Booking { get; set; } = null!;

        /// <summary>
        /// Date when voucher was generated
        /// </summary>
        public DateTime IssueDate { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// This key is set only on vouchers changed by an approved discount request. Together with
        /// Discount and DiscountAppliedDate, it records where the reduction came from.
        /// </summary>
        public long? PlotFileDiscountRequestId { get; set; }
        /// <summary>
        /// Discount and Penalty are nullable, separate from Amount. The amount due works out as
        /// Amount - (Discount ?? 0) + (Penalty ?? 0), for example 50,000 - 5,000 + 1,000 = 46,000.
        /// </summary>
        [ForeignKey(nameof(PlotFileDiscountRequestId))]
        public virtual PlotFileDiscountRequest? PlotFileDiscountRequest { get; set; }

        /// <summary>
        /// This collection starts as null! rather than an empty list. Unless it is loaded or set,
        /// reading it gives null, so callers must include it before counting payments against the
        /// voucher.
        /// </summary>
        public virtual ICollection<PribeVik.Domain.Entities.Fms.PaymentAllocation> PaymentAllocations { get; set; } = null!;

        /// <summary>Gets or sets a value indicating whether record is active.</summary>
        public bool IsActive { get; set; } = true;
    }
}
