namespace PribeVik.Domain.Entities.Esm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// PlotFeatures - junction table linking plots to premium features
    /// </summary>
    [Table("PlotFeatures", Schema = "Esm")]
    public class PlotFeatures : BaseEntity, IEntity, IHasCreationTime, IActive, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Feature type that applies to this plot
        /// </summary>
        public long FeatureTypeId { get; set; }
        /// <summary>
        /// The attribute ties this navigation to FeatureTypeId. Because the key is a non-nullable
        /// long, every junction row must name an existing feature type. A row left at the default 0
        /// will not match one.
        /// </summary>
        [ForeignKey(nameof(FeatureTypeId))]
        public virtual FeatureType FeatureType { get; set; } = null!;

        /// <summary>
        /// Plot that has this feature
        /// </summary>
        public long PlotFileId { get; set; }
        /// <summary>
        /// A plot can carry several features, but nothing here stops the same FeatureTypeId and
        /// PlotFileId pair from being stored twice. Callers that add features should check for an
        /// existing row before inserting.
        /// </summary>
        [ForeignKey(nameof(PlotFileId))]
        public virtual PlotFile PlotFile { get; set; } = null!;

        /// <summary>Gets or sets a value indicating whether record is active.</summary>
        public bool IsActive { get; set; } = true;
    }
}
