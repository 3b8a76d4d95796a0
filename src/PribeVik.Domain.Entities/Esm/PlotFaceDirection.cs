namespace PribeVik.Domain.Entities.Esm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// PlotFaceDirection - stores facing directions of a plot
    /// </summary>
    [Table("PlotFaceDirection", Schema = "Esm")]
    public class PlotFaceDirection : BaseEntity, IEntity, IHasCreationTime, IActive, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Facing directions (e.g., "North-Facing", "East-Facing", "South-Facing", "West-Facing")
        /// </summary>
        [Required]
        [MaxLength(50)]
        public string Name { get; set; } = null!;

        /// <summary>Gets or sets a value indicating whether record is active.</summary>
        public bool IsActive { get; set; } = true;
    }
}
