namespace PribeVik.Domain.Entities.Esm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// PlotFile - represents a plot/unit in a society housing scheme
    /// </summary>
    [Table("PlotFile", Schema = "Esm")]
    public class PlotFile : BaseEntity, IEntity, IHasCreationTime, IActive, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Unique application form number for tracking
        /// </summary>
        [Required]
        [MaxLength(80)]
        public string ApplicationFormNo { get; set; } = null!;

        /// <summary>
        /// Additional notes about the plot (e.g., "Possession for Transfer Only")
        /// </summary>
        public string? Notes { get; set; }

        /// <summary>
        /// Current status of the plot
        /// </summary>
        public long StatusId { get; set; }
        /// <summary>
        /// StatusId is a non-nullable long, so every plot must point at a PlotFileStatus row.
        /// </summary>
        [ForeignKey(nameof(StatusId))]
        public virtual PlotFileStatus Status { get; set; } = null!;

        /// <summary>
        /// Street where plot is located (optional, Land might not have block/street yet)
        /// </summary>
        public long? BlockStreetId { get; set; }
        /// <summary>
        /// Both the key and the navigation are nullable, so a plot can exist before it has a block
        /// or street. This navigation is not virtual, so it will not lazy-load the way the others
        /// do. It must be included explicitly in queries.
        /// </summary>
        [ForeignKey(nameof(BlockStreetId))]
        public BlockStreet? BlockStreet { get; set; }

        /// <summary>
        /// Reference to the underlying land used for leased housing schemes
        /// </summary>
        public long? LandId { get; set; }
        /// <summary>
        /// This key is optional. Code that reads Land must allow for null when the plot is not tied
        /// to land.
        /// </summary>
        [ForeignKey(nameof(LandId))]
        public virtual Land? Land { get; set; }

        /// <summary>
        /// Plot size selection
        /// </summary>
        public long PlotSizeId { get; set; }
        /// <summary>
        /// PlotSizeId is required. Its PlotSize preset may itself leave Marla, SqYd or SqFt null,
        /// so area-based pricing must handle a missing unit.
        /// </summary>
        [ForeignKey(nameof(PlotSizeId))]
        public virtual PlotSize PlotSize { get; set; } = null!;

        /// <summary>
        /// Residential (Residential) or Commercial (Commercial)
        /// </summary>
        public long PlotUseTypeId { get; set; }
        /// <summary>
        /// This key is required. Whether the plot can be sold is set by PlotUseType.IsSellable on
        /// the referenced row, not by anything on the plot itself.
        /// </summary>
        [ForeignKey(nameof(PlotUseTypeId))]
        public virtual PlotUseType PlotUseType { get; set; } = null!;

        /// <summary>
        /// Corner, On Boulevard, etc. - optional, can be applied later
        /// </summary>
        public long? BasePriceRuleId { get; set; }
        /// <summary>
        /// This key is nullable, so a plot may have no base price rule yet. Pricing code must not
        /// assume BasePriceRule is loaded or present.
        /// </summary>
        [ForeignKey(nameof(BasePriceRuleId))]
        public virtual BasePriceRule? BasePriceRule { get; set; }

        /// <summary>
        /// Navigation to booking plan for this plot
        /// </summary>
        public virtual Booking Booking { get; set; } = null!;

        /// <summary>
        /// Navigation to plot features (many-to-many via junction table)
        /// </summary>
        public virtual ICollection<PlotFeatures> PlotFeatures { get; set; } = null!;

        /// <summary>Gets or sets a value indicating whether record is active.</summary>
        public bool IsActive { get; set; } = true;
    }
}
