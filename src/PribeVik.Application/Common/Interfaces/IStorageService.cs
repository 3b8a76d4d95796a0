/*
 * Contract for document storage: upload from a form file or a stream, read back as bytes or as a
 * stream result, delete by name, and build shared access signature tokens and URLs.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace PribeVik.Application.Common.Interfaces;

public interface IStorageService
{
    Task<bool> CreateReplaceDocument(IFormFile file, string GeneratedName);

    Task<bool> DeleteDocument(string fileName);

    Task<byte[]> GetDocumentByName(string fileName);

    /// <summary>
    /// Returns an MVC FileStreamResult, so callers of this method depend on ASP.NET Core MVC types.
    /// </summary>
    Task<FileStreamResult> GetDocument(string fileName);

    Task<string> UploadFileAsync(IFormFile file, string generatedName);

    string GenerateSasToken(string blobName, string? originalFileName = null);

    string GetBlobUrlWithSas(string blobUrl);

    string GenerateContainerSasToken();

    Task<string> UploadFileStream(Stream fileStream, string fileName);

    Task<Stream> DownloadImageAsync(string url);
}
