/*
 * Entity mapped to the Crm.Customer table. Besides its key, it holds only the tenant, soft-delete
 * and audit columns inherited from BaseEntity.
 */
namespace PribeVik.Domain.Entities.Crm
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PribeVik.Domain.Common;
    using PribeVik.Domain.Entities.Core;

    [Table("Customer", Schema = "Crm")]
    public class Customer : BaseEntity, IEntity, IHasCreationTime, ISoftDelete, ITenant
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        [Key]
        public long Id { get; set; }
    }
}
