namespace PribeVik.Domain.Entities.Esm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;
    using PribeVik.Domain.Iam.Entities;

    /// <summary>
    /// PlotFileUserAllocation
    /// Junction table linking PlotFile to User for allocation tracking.
    /// Created when user is set as allocatedTo during plot save.
    /// </summary>
    [Table("PlotFileUserAllocation", Schema = "Esm")]
    public class PlotFileUserAllocation : BaseEntity, IEntity, IHasCreationTime, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        public long Id { get; set; }

        /// <summary>
        /// Foreign key to PlotFile entity.
        /// </summary>
        public long PlotFileId { get; set; }
        /// <summary>
        /// An allocation row links one user to one plot. No unique key is declared on PlotFileId
        /// and UserId, so saving a plot twice with the same user can create duplicate rows.
        /// </summary>
        [ForeignKey(nameof(PlotFileId))]
        public virtual PlotFile PlotFile { get; set; } = null!;

        /// <summary>
        /// Foreign key to User (allocated user) entity.
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// This key is required, so each allocation row names exactly one user from the Iam
        /// entities.
        /// </summary>
        [ForeignKey(nameof(UserId))]
        public virtual User User { get; set; } = null!;

        /// <summary>
        /// Optional Foreign key to Booking/Plan entity (for on-save allocation, this will be null initially).
        /// </summary>
        public long? BookingId { get; set; }
        /// <summary>
        /// BookingId is nullable because the allocation is created when the plot is saved, before
        /// any booking exists. The code that creates the booking must fill it in afterwards.
        /// </summary>
        [ForeignKey(nameof(BookingId))]
        public virtual Booking? Booking { get; set; }

        /// <summary>Gets or sets a value indicating whether record is active.</summary>
        public bool IsActive { get; set; } = true;
    }
}
