namespace PribeVik.Domain.Common
{
    public interface ITenant
    {
        /// <summary>Gets or sets the tenant that owns the record.</summary>
        long TenantId { get; set; }
    }
}
