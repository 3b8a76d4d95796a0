namespace PribeVik.Domain.Common
{
    public interface IEntity
    {
        /// <summary>Gets or sets the unique identifier.</summary>
        long Id { get; set; }
    }
}
