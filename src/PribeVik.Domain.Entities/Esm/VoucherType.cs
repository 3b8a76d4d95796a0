namespace PribeVik.Domain.Entities.Esm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// VoucherType - defines the type of voucher
    /// </summary>
    [Table("VoucherType", Schema = "Esm")]
    public class VoucherType : BaseEntity, IEntity, IHasCreationTime, IActive, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        /// <summary>Gets or sets the voucher type name.</summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>Gets or sets a value indicating whether record is active.</summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// This is nullable with no initializer, so it stays null unless loaded. Code should check
        /// it before enumerating, and should not delete a type that is still in use.
        /// </summary>
        public virtual ICollection<Voucher>? Vouchers { get; set; }
    }
}
