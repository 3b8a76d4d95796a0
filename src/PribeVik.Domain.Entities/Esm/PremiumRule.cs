namespace PribeVik.Domain.Entities.Esm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// PremiumRule - rules for calculating premiums (e.g., 10% premium for corner plots)
    /// </summary>
    [Table("PremiumRule", Schema = "Esm")]
    public class PremiumRule : BaseEntity, IEntity, IHasCreationTime, IActive, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Optional - if specified, premium applies only to this plot use type
        /// </summary>
        public long? AppliesToPlotUseTypeId { get; set; }

        /// <summary>
        /// Premium mode - how is this premium calculated (e.g., Percentage, Fixed Amount)
        /// </summary>
        public long PremiumModeId { get; set; }
        /// <summary>
        /// PremiumModeId is required. The mode row decides whether Value is read as a percentage or
        /// as a fixed amount. For example, a Value of 10 on a 1,000,000 base gives 100,000 as a
        /// percentage, or 10 as a fixed amount.
        /// </summary>
        [ForeignKey(nameof(PremiumModeId))]
        public virtual PremiumMode PremiumMode { get; set; } = null!;

        /// <summary>
        /// Feature type that triggers this premium (e.g., Corner, On Boulevard)
        /// </summary>
        public long FeatureTypeId { get; set; }
        /// <summary>
        /// The premium applies when a plot has a matching PlotFeatures row for this FeatureTypeId.
        /// When AppliesToPlotUseTypeId is null, the rule applies to every use type.
        /// </summary>
        [ForeignKey(nameof(FeatureTypeId))]
        public virtual FeatureType FeatureType { get; set; } = null!;

        /// <summary>
        /// Premium value (percentage or fixed amount per mode)
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal Value { get; set; } = 10m;

        /// <summary>Gets or sets a value indicating whether record is active.</summary>
        public bool IsActive { get; set; } = true;

        /// <summary>
        /// Navigation to the PlotUseType affected by this premium rule
        /// </summary>
        [ForeignKey(nameof(AppliesToPlotUseTypeId))]
        public virtual PlotUseType? AppliesToPlotUseType { get; set; }
    }
}
