namespace PribeVik.Domain.Entities.Crm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// Master data for contact types (eg. Mobile, Phone).
    /// </summary>
    [Table("ContactType", Schema = "Crm")]
    public class ContactType : BaseEntity, IEntity, IHasCreationTime, IActive, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        /// <summary>Gets or sets the contact type name.</summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>Gets or sets a value indicating whether record is active.</summary>
        public bool IsActive { get; set; } = true;

        /// <summary>
        /// Initialized to an empty HashSet, so it is never null on a new instance. An empty set
        /// cannot tell you whether contacts exist unless the collection was loaded.
        /// </summary>
        public virtual ICollection<CustomerContact> CustomerContacts { get; set; } = new HashSet<CustomerContact>();
    }
}
