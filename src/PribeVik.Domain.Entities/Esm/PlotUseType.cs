namespace PribeVik.Domain.Entities.Esm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// PlotUseType - defines the type/nature of plot usage
    /// </summary>
    [Table("PlotUseType", Schema = "Esm")]
    public class PlotUseType : BaseEntity, IEntity, IHasCreationTime, IActive, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Plot use classification (e.g., "Residential", "Commercial")
        /// </summary>
        [Required]
        [MaxLength(100)]
        public string Name { get; set; } = null!;

        /// <summary>
        /// Indicates whether plots of this use type can be sold/booked (default: true)
        /// </summary>
        public bool IsSellable { get; set; } = true;

        /// <summary>Gets or sets a value indicating whether record is active.</summary>
        public bool IsActive { get; set; } = true;

        /// <summary>
        /// Navigation to plot files using this use type
        /// </summary>
        public virtual ICollection<PlotFile> PlotFiles { get; set; } = new List<PlotFile>();

        /// <summary>
        /// Navigation to base price rules for this or all use types
        /// </summary>
        public virtual ICollection<BasePriceRule> BasePriceRules { get; set; } = new List<BasePriceRule>();

        /// <summary>
        /// Navigation to premium rules affecting this use type
        /// </summary>
        public virtual ICollection<PremiumRule> PremiumRules { get; set; } = new List<PremiumRule>();
    }
}
