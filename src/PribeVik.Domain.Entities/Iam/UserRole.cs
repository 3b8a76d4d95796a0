namespace PribeVik.Domain.Iam.Entities
{
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    /// <summary>
    /// UserRole - links a user to a role; its key is the (UserId, RoleId) pair.
    /// </summary>
    [Table("UserRole", Schema = "Iam")]
    public class UserRole : BaseEntity, IHasCreationTime, ISoftDelete, ITenant
    {
        public long UserId { get; set; }

        public long RoleId { get; set; }

        [ForeignKey(nameof(RoleId))]
        public virtual Role? Role { get; set; }
    }
}
