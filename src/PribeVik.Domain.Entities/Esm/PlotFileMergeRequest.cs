namespace PribeVik.Domain.Entities.Esm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Common.Enums;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// PlotFileMergeRequest - merge request requiring approval workflow
    /// Allows merging two plots: MergeTo is kept, MergeFrom is released
    /// </summary>
    [Table("PlotFileMergeRequest", Schema = "Esm")]
    public class PlotFileMergeRequest : BaseEntity, IEntity, IHasCreationTime, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Reference to the PlotFile being merged FROM (will be released/deleted after merge)
        /// </summary>
        public long MergeFromPlotFileId { get; set; }
        /// <summary>
        /// This is the plot that is given up. MergeFrom and MergeTo are two separate required keys
        /// to the same PlotFile table. Nothing here stops both from naming the same plot, so a
        /// request to merge a plot into itself has to be rejected before saving.
        /// </summary>
        [ForeignKey(nameof(MergeFromPlotFileId))]
        public virtual PlotFile MergeFromPlotFile { get; set; } = null!;

        /// <summary>
        /// Reference to the PlotFile being merged TO (will be kept after merge)
        /// This is the target plot that will receive all bookings from MergeFrom
        /// </summary>
        public long MergeToPlotFileId { get; set; }
        /// <summary>
        /// This is the plot that survives the merge and receives the bookings. With two required
        /// keys to one table, the database may need cascade delete turned off on at least one of
        /// them. Without that, a PlotFile delete would have two cascade paths.
        /// </summary>
        [ForeignKey(nameof(MergeToPlotFileId))]
        public virtual PlotFile MergeToPlotFile { get; set; } = null!;

        /// <summary>
        /// Approval Request Status
        /// </summary>
        public ApprovalRequestStatus Status { get; set; }

        /// <summary>
        /// Remarks from requester
        /// </summary>
        [MaxLength(2000)]
        public string? RequestRemarks { get; set; }

        /// <summary>
        /// Requester User ID
        /// </summary>
        public long? RequestedBy { get; set; }

        /// <summary>
        /// Requested Date Time
        /// </summary>
        public DateTime? RequestedAt { get; set; }

        /// <summary>
        /// Approver User ID
        /// </summary>
        public long? ApprovedBy { get; set; }

        /// <summary>
        /// Approved Date Time
        /// </summary>
        public DateTime? ApprovedAt { get; set; }

        /// <summary>
        /// Approval remarks
        /// </summary>
        [MaxLength(2000)]
        public string? ApprovedRemarks { get; set; }

        /// <summary>
        /// Rejector User ID
        /// </summary>
        public long? RejectedBy { get; set; }

        /// <summary>
        /// Rejected Date Time
        /// </summary>
        public DateTime? RejectedAt { get; set; }

        /// <summary>
        /// Rejection remarks
        /// </summary>
        [MaxLength(2000)]
        public string? RejectedRemarks { get; set; }
    }
}
