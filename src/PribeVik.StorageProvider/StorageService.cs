/*
 * Wraps one Azure Blob Storage account for a multi-tenant app: most methods map the name they
 * receive into a per-tenant folder through ResolvePath, then upload, read, delete or sign that
 * blob inside the single document container named in settings. The BlobServiceClient is built once
 * per instance from the configured connection string, while the tenant id is read from the current
 * user service on every call, so the same name reaches different blobs for different users. SAS
 * links are signed with a shared key made from the account name and the configured access key.
 * CreateReplaceDocument, DeleteDocument and GetBlobUrlWithSas turn errors into a fallback value,
 * while the download and upload-once methods rethrow them.
 */
using Azure.Storage;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Azure.Storage.Sas;
using PribeVik.Application.Common.Interfaces;
using PribeVik.Application.Iam.Interfaces;
using PribeVik.Common.Models.Settings;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace PribeVik.StorageProvider
{
    public class StorageService : IStorageService
    {
        private readonly StorageSettings _storageSettings;
        /// <summary>
        /// Created in the constructor from AccountConnectionString; it also supplies AccountName
        /// whenever a SAS token is signed.
        /// </summary>
        private BlobServiceClient _blobServiceClient;
        public readonly ICurrentUserService _currentUserService;

        public StorageService(IOptions<StorageSettings> options, ICurrentUserService currentUserService)
        {
            _storageSettings = options.Value;
            _blobServiceClient = new BlobServiceClient(options.Value.AccountConnectionString);
            _currentUserService=currentUserService;
        }

        /// <summary>
        /// Uploads or replaces the tenant-scoped blob and reports success as a bool; a zero-length
        /// file skips the upload yet still returns true, and any exception, including one from a
        /// null file, yields false instead of propagating.
        /// </summary>
        public async Task<bool> CreateReplaceDocument(IFormFile file, string GeneratedName)
        {
            try
            {
                if (file.Length > 0)
                {
                    string uploadName = ResolvePath(GeneratedName);

                    var containerClient = _blobServiceClient.GetBlobContainerClient(_storageSettings.Blobs.Document);
                    // Creates the document container on first use so the upload below does not run
                    // against a missing container.
                    await containerClient.CreateIfNotExistsAsync();
                    var blobClient = containerClient.GetBlobClient(uploadName);
                    // overwrite: true replaces an existing blob of that name, unlike
                    // UploadFileAsync and UploadFileStream, which leave an existing blob
                    // untouched.
                    await blobClient.UploadAsync(file.OpenReadStream(), overwrite: true);

                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the tenant-scoped blob; a missing blob also counts as success, so repeated
        /// deletes of one name all return true, and false only signals that an exception was
        /// raised.
        /// </summary>
        public async Task<bool> DeleteDocument(string fileName)
        {
            try
            {
                string blobName = ResolvePath(fileName);
                // Blob клиент үүсгэх
                var blobContainerClient = _blobServiceClient.GetBlobContainerClient(_storageSettings.Blobs.Document);
                var blobClient = blobContainerClient.GetBlobClient(blobName);

                // Файл байгаа эсэхийг шалгаж устгана
                if (await blobClient.ExistsAsync())
                {
                    await blobClient.DeleteAsync(DeleteSnapshotsOption.None);
                    return true;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the whole blob into memory and returns its bytes; a missing blob gives an empty
        /// array, so callers cannot tell it from an empty blob, and storage errors are rethrown
        /// unchanged.
        /// </summary>
        public async Task<byte[]> GetDocumentByName(string fileName)
        {
            try
            {
                string blobName = ResolvePath(fileName);
                var blobContainerClient = _blobServiceClient.GetBlobContainerClient(_storageSettings.Blobs.Document);
                var blobClient = blobContainerClient.GetBlobClient(blobName);

                if (await blobClient.ExistsAsync())
                {
                    // Blob л татаж авах
                    using (var memoryStream = new MemoryStream())
                    {
                        await blobClient.DownloadToAsync(memoryStream);
                        return memoryStream.ToArray();
                    }
                }
                return Array.Empty<byte>();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Wraps the blob in a FileStreamResult for an MVC action, or returns null when the blob
        /// does not exist.
        /// </summary>
        public async Task<FileStreamResult> GetDocument(string fileName)
        {
            try
            {
                string blobName = ResolvePath(fileName);
                var blobContainerClient = _blobServiceClient.GetBlobContainerClient(_storageSettings.Blobs.Document);
                var blobClient = blobContainerClient.GetBlobClient(blobName);

                if (await blobClient.ExistsAsync())
                {
                    // Not disposed here: ownership passes to the FileStreamResult, which ASP.NET
                    // Core disposes after writing the response.
                    var memoryStream = new MemoryStream();
                    await blobClient.DownloadToAsync(memoryStream);
                    // DownloadToAsync leaves the position at the end of the buffer; without
                    // rewinding, the result would send zero bytes.
                    memoryStream.Position = 0;

                    // content type-г авна
                    var contentType = (await blobClient.GetPropertiesAsync()).Value.ContentType ??
                                      "application/octet-stream";

                    // The download name is the caller's fileName, not the tenant-prefixed blob
                    // path, so the client sees report.pdf rather than 42/report.pdf/.
                    return new FileStreamResult(memoryStream, contentType)
                    {
                        FileDownloadName = fileName
                    };
                }
                else
                {
                    return null; // Файл олдсонгүй
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Uploads only when no blob of the resolved name exists and returns the blob URL either
        /// way, so a second call with the same name keeps the first content and returns the same
        /// URL.
        /// </summary>
        public async Task<string> UploadFileAsync(IFormFile file, string generatedName)
        {
            try
            {
                generatedName = ResolvePath(generatedName);
                var containerClient = _blobServiceClient.GetBlobContainerClient(_storageSettings.Blobs.Document);
                await containerClient.CreateIfNotExistsAsync();

                // Blob клиент үүсгэх
                var blobClient = containerClient.GetBlobClient(generatedName);
                // Blob байгаа эсэхийг шалгана
                if (!await blobClient.ExistsAsync())
                {
                    // Blob өгөгдлийг авч upload хийх
                    blobClient = containerClient.GetBlobClient(generatedName);
                    await blobClient.UploadAsync(file.OpenReadStream());
                }

                // Cuts everything from the first '?' so only the bare blob URL is returned; the
                // SAS methods trim the same way before appending their token.
                var path = blobClient.Uri.ToString();
                if (path.Contains("?"))
                {
                    path = path.Substring(0, path.IndexOf("?"));
                }
                return path;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        // blobName: "path/to/file.docx"
        // originalFileName: "contract_2025_10_10.docx" (user-only оролт ашиглаж болно)
        public string GenerateSasToken(string blobName, string? originalFileName = null)
        {
            // Produces a one-hour read-only link to the tenant-scoped blob; the start time is set
            // five minutes back so a service clock running slightly behind still accepts the
            // token.
            blobName = ResolvePath(blobName);
            var containerClient = _blobServiceClient.GetBlobContainerClient(_storageSettings.Blobs.Document);
            var blobClient = containerClient.GetBlobClient(blobName);

            var sasBuilder = new BlobSasBuilder
            {
                BlobContainerName = containerClient.Name,
                BlobName = blobClient.Name,
                Resource = "b",
                StartsOn = DateTimeOffset.UtcNow.AddMinutes(-5),
                ExpiresOn = DateTimeOffset.UtcNow.AddHours(1)
            };
            sasBuilder.SetPermissions(BlobSasPermissions.Read);
            // The signed ContentDisposition makes the download arrive as an attachment under the
            // given name instead of the blob path.
            if (!string.IsNullOrEmpty(originalFileName))
            {
                sasBuilder.ContentDisposition = $"attachment; filename=\"{originalFileName}\"";
            }

            // The token only validates if this access key belongs to the account named in the
            // connection string.
            var sasToken = sasBuilder.ToSasQueryParameters(
                new StorageSharedKeyCredential(_blobServiceClient.AccountName, _storageSettings.AccessKey.ToString())
            );

            var path = blobClient.Uri.ToString();
            if (path.Contains("?"))
                path = path.Substring(0, path.IndexOf("?"));
            return $"{path}?{sasToken}";
        }

        /// <summary>
        /// Turns a stored blob URL into a ten-hour read-only SAS URL, but only for a blob in the
        /// current tenant's folder; null or blank input, an unparsable URL, a blob outside the
        /// tenant, or any error returns the input unchanged.
        /// </summary>
        public string GetBlobUrlWithSas(string blobUrl)
        {
            if (string.IsNullOrWhiteSpace(blobUrl))
                return blobUrl;

            try
            {
                // URL-аас зөвхөн blob path-ыг сугалж авна
                var normalized = blobUrl.Contains("?") ? blobUrl.Substring(0, blobUrl.IndexOf("?")) : blobUrl;
                if (!Uri.TryCreate(normalized, UriKind.Absolute, out var absUri) || !absUri.AbsolutePath.StartsWith("/", StringComparison.Ordinal))
                    return blobUrl;

                // The first segment is taken as the container and dropped; signing always uses the
                // configured container, whatever container the URL named.
                var segments = Uri.UnescapeDataString(absUri.AbsolutePath).Split('/', StringSplitOptions.RemoveEmptyEntries);
                // Fewer than two segments means no blob name follows the container.
                if (segments.Length < 2)
                    return blobUrl;

                // /{container}/{blobPath...} → {blobPath...}
                var blobPath = string.Join("/", segments.Skip(1));
                if (absUri.AbsolutePath.EndsWith("/", StringComparison.Ordinal))
                    blobPath += "/"; // folder semantic-ийг хадгалж тавья

                // Зөвхөн тухайн tenant-ийн хавтас доторх blob-д SAS олгоно
                var tenantPrefix = _currentUserService.TenantId + "/";
                // With TenantId 42 the prefix is 42/, so 42/a.pdf/ is signed while 7/a.pdf/ or
                // 420/a.pdf/ comes back unsigned; ordinal comparison makes the check
                // case-sensitive.
                if (!blobPath.StartsWith(tenantPrefix, StringComparison.Ordinal))
                    return blobUrl;

                var containerClient = _blobServiceClient.GetBlobContainerClient(_storageSettings.Blobs.Document);
                var blobClient = containerClient.GetBlobClient(blobPath);

                var sasBuilder = new BlobSasBuilder
                {
                    BlobContainerName = containerClient.Name,
                    BlobName = blobClient.Name,
                    Resource = "b",                     // blob-level
                    StartsOn = DateTimeOffset.UtcNow.AddMinutes(-5),
                    ExpiresOn = DateTimeOffset.UtcNow.AddHours(10)
                };
                sasBuilder.SetPermissions(BlobSasPermissions.Read);

                var sasToken = sasBuilder.ToSasQueryParameters(
                    new StorageSharedKeyCredential(_blobServiceClient.AccountName, _storageSettings.AccessKey.ToString())
                );

                var path = blobClient.Uri.ToString();
                if (path.Contains("?"))
                {
                    path = path.Substring(0, path.IndexOf("?"));
                }
                // Any query on the input, such as an older SAS, was already dropped, so the result
                // carries only the new token.
                return $"{path}?{sasToken}";
            }
            catch
            {
                return blobUrl; // ямар нэг алдаа гарвал өмнөх URL-ээ буцаая
            }
        }

        /// <summary>
        /// Returns just the query string, starting with '?', for a ten-hour SAS over the whole
        /// document container with read, write and delete rights; it is not limited to a tenant
        /// folder, so it reaches every blob in the container.
        /// </summary>
        public string GenerateContainerSasToken()
        {
            // Blob-ийн үүсгэгч, холболтын талбарыг тохируулах
            var sharedKeyCredential = new StorageSharedKeyCredential(_blobServiceClient.AccountName, _storageSettings.AccessKey.ToString());

            // SAS Token-ийн тохируулга
            var sasBuilder = new BlobSasBuilder
            {
                BlobContainerName = _storageSettings.Blobs.Document,
                Resource = "c", // SAS нь контейнерийн түвшинд хамаатай
                StartsOn = DateTimeOffset.UtcNow.AddMinutes(-5),
                ExpiresOn = DateTimeOffset.UtcNow.AddHours(10),
            };

            // Permissions тохируулах - R=Read, W=Write, D=Delete
            sasBuilder.SetPermissions(BlobContainerSasPermissions.Read |      // 1 - Read
                                      BlobContainerSasPermissions.Write |     // 8 - Write
                                      BlobContainerSasPermissions.Delete);    // 16 - Delete

            // SAS Token үүсгэх
            var sasToken = sasBuilder.ToSasQueryParameters(sharedKeyCredential).ToString();

            return $"?{sasToken}";
        }

        /// <summary>
        /// Same upload-once rule as UploadFileAsync but for a caller-supplied stream, which stays
        /// owned by the caller; the returned URL is Uri.OriginalString, with no query trimming.
        /// </summary>
        public async Task<string> UploadFileStream(Stream fileStream, string fileName)
        {
            try
            {
                fileName = ResolvePath(fileName);

                var containerClient = _blobServiceClient.GetBlobContainerClient(_storageSettings.Blobs.Document);
                await containerClient.CreateIfNotExistsAsync();
                var blobClient = containerClient.GetBlobClient(fileName);
                // Blob байгаа эсэхийг шалгана
                if (!await blobClient.ExistsAsync())
                {
                    // Blob өгөгдлийг авч upload хийх
                    blobClient = containerClient.GetBlobClient(fileName);
                    await blobClient.UploadAsync(fileStream);
                }
                return blobClient.Uri.OriginalString;
            }
            catch (Exception ex)
            {
                throw;
            }

        }

        /// <summary>
        /// Fetches the URL with a new HttpClient and returns the response body stream; it does not
        /// touch blob storage or the tenant.
        /// </summary>
        public async Task<Stream> DownloadImageAsync(string url)
        {
            using (var client = new HttpClient())
            {
                return await client.GetStreamAsync(url);
            }
        }


        /// <summary>
        /// Maps a name into the tenant folder as TenantId/name/, always with a trailing slash:
        /// TenantId 42 and report.pdf give 42/report.pdf/. Every method taking a file or blob name
        /// applies it, so passing an already resolved path nests the prefix again.
        /// </summary>
        private string ResolvePath(string fileName)
        {
            return _currentUserService.TenantId+"/"+fileName+"/";
        }
    }
}
