namespace PribeVik.Domain.Entities.Esm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// PlotSize - presets for allowed plot sizes
    /// </summary>
    [Table("PlotSize", Schema = "Esm")]
    public class PlotSize : BaseEntity, IEntity, IHasCreationTime, IActive, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Human label (e.g. "5 Marla", "6.5 Marla", "1 2/3 Kanal")
        /// </summary>
        [Required]
        [MaxLength(50)]
        public string Name { get; set; } = null!;

        /// <summary>
        /// Normalized area in Marla for numeric comparison (nullable for non-marla presets)
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal? Marla { get; set; }

        /// <summary>
        /// Square Yard area (nullable for presets that are defined only in Marla)
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal? SqYd { get; set; }

        /// <summary>
        /// Square Feet area (nullable for presets that are defined only in Marla)
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal? SqFt { get; set; }

        /// <summary>Gets or sets a value indicating whether record is active.</summary>
        public bool IsActive { get; set; } = true;

        /// <summary>
        /// Navigation to plot files using this size
        /// </summary>
        public virtual ICollection<PlotFile> PlotFiles { get; set; } = new List<PlotFile>();

        /// <summary>
        /// Navigation to base price rules for this size
        /// </summary>
        public virtual ICollection<BasePriceRule> BasePriceRules { get; set; } = new List<BasePriceRule>();
    }
}
