namespace PribeVik.Domain.Ten.Entities
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// Tenant - one customer organisation, reached on its primary domain.
    /// </summary>
    [Table("Tenant", Schema = "Ten")]
    public class Tenant : BaseEntity, IEntity, IHasCreationTime, IActive, ISoftDelete
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        public string Name { get; set; } = string.Empty;

        /// <summary>The host name the tenant is reached on (e.g. "acme.example.com").</summary>
        public string PrimaryDomain { get; set; } = string.Empty;

        /// <summary>Gets or sets a value indicating whether record is active.</summary>
        public bool IsActive { get; set; } = true;
    }
}
