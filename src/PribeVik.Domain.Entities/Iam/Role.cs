namespace PribeVik.Domain.Iam.Entities
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// Role - a named role within one tenant.
    /// </summary>
    [Table("Role", Schema = "Iam")]
    public class Role : BaseEntity, IEntity, IHasCreationTime, IActive, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        public string Name { get; set; } = string.Empty;

        /// <summary>Upper-invariant Name; the look-ups compare against it.</summary>
        public string NormalizedName { get; set; } = string.Empty;

        /// <summary>Gets or sets a value indicating whether record is active.</summary>
        public bool IsActive { get; set; } = true;
    }
}
