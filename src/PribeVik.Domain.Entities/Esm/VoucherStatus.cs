namespace PribeVik.Domain.Entities.Esm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// VoucherStatus - defines the status of a voucher
    /// </summary>
    [Table("VoucherStatus", Schema = "Esm")]
    public class VoucherStatus : BaseEntity, IEntity, IHasCreationTime, IActive, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        /// <summary>Gets or sets the voucher status name.</summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>Gets or sets a value indicating whether record is active.</summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// This collection is nullable and has no initializer. When vouchers are not loaded it
        /// stays null, so code must null-check it before use. A non-empty list suggests the status
        /// should not be deleted, but nothing here enforces that.
        /// </summary>
        public virtual ICollection<Voucher>? Vouchers { get; set; }
    }
}
