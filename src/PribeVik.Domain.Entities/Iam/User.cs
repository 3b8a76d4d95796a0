namespace PribeVik.Domain.Iam.Entities
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// User - an account within one tenant; the same e-mail may have an account in several tenants.
    /// </summary>
    [Table("User", Schema = "Iam")]
    public class User : BaseEntity, IEntity, IHasCreationTime, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }

        public string UserName { get; set; } = string.Empty;

        /// <summary>Upper-invariant UserName; the look-ups compare against it.</summary>
        public string NormalizedUserName { get; set; } = string.Empty;

        public string Email { get; set; } = string.Empty;

        /// <summary>Upper-invariant Email; the look-ups compare against it.</summary>
        public string NormalizedEmail { get; set; } = string.Empty;

        public bool EmailConfirmed { get; set; }

        public string? PasswordHash { get; set; }

        /// <summary>Changes on every password change; also holds a pending reset token.</summary>
        public string? SecurityStamp { get; set; }

        public string? FirstName { get; set; }

        public string? LastName { get; set; }

        public string? ProfileImage { get; set; }

        /// <summary>The linked external sign-in provider (Google, Facebook, Microsoft).</summary>
        public string? ExternalProvider { get; set; }

        public string? ExternalProviderId { get; set; }
    }
}
