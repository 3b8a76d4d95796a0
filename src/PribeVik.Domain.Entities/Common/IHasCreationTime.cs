namespace PribeVik.Domain.Common
{
    public interface IHasCreationTime
    {
        /// <summary>Gets or sets when the record was created.</summary>
        DateTime CreatedDate { get; set; }
    }
}
