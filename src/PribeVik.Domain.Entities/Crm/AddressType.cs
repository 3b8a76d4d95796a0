namespace PribeVik.Domain.Entities.Crm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// Master data for address types (eg. Office, Home, Mailing).
    /// </summary>
    [Table("AddressType", Schema = "Crm")]
    public class AddressType : BaseEntity, IEntity, IHasCreationTime, IActive, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        /// <summary>Gets or sets the address type name.</summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>Gets or sets a value indicating whether record is active.</summary>
        public bool IsActive { get; set; } = true;

        /// <summary>
        /// Initialized to an empty HashSet, so it can be enumerated without a null check even when
        /// not loaded. An empty set then means either "not loaded" or "not used".
        /// </summary>
        public virtual ICollection<CustomerAddress> CustomerAddresses { get; set; } = new HashSet<CustomerAddress>();
    }
}
