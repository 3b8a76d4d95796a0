/*
 * Settings for the storage account: connection string, access key, and the blob container names.
 */
namespace PribeVik.Common.Models.Settings;

public class StorageSettings
{
    public string AccountConnectionString { get; set; } = string.Empty;
    public string AccessKey { get; set; } = string.Empty;
    /// <summary>
    /// Initialised so that Blobs exists even when the configuration has no Blobs section.
    /// </summary>
    public BlobSettings Blobs { get; set; } = new();
}

public class BlobSettings
{
    /// <summary>The container that holds the documents.</summary>
    public string Document { get; set; } = string.Empty;
}
