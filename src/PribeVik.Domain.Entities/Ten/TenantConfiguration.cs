namespace PribeVik.Domain.Ten.Entities
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// TenantConfiguration - a tenant's own settings: the SMTP server its mail goes through.
    /// </summary>
    [Table("TenantConfiguration", Schema = "Ten")]
    public class TenantConfiguration : BaseEntity, IEntity, IHasCreationTime, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        public string? SmtpHost { get; set; }

        public int SmtpPort { get; set; }

        public string? SmtpUserName { get; set; }

        public string? SmtpPassword { get; set; }

        /// <summary>The sender address; the user name is used when none is set.</summary>
        public string? SmtpSenderAddress { get; set; }

        public bool SmtpEnableSsl { get; set; }
    }
}
