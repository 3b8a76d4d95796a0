/*
 * Each test makes a fresh tenant and resolves IStorageService in a scope whose current user
 * belongs to it, so every blob lands in a folder named by that tenant's id. Uploads are read back
 * through the service and also over plain HTTP. A bare address must be refused, while a signed
 * (SAS) query string must open it. Signing is limited to addresses inside the current tenant's
 * folder.
 */
using System.Text;
using Microsoft.AspNetCore.Http;
using PribeVik.Application.Common.Interfaces;

namespace PribeVik.Tests;

/// <summary>
/// Documents are stored in Azurite, under the current tenant's folder of the "documents" container.
/// </summary>
public class StorageServiceTests
{
    private const string Container = "http://devstoreaccount1.blob.localhost/documents";
    /// <summary>
    /// One client is shared by all tests, because the requests only need plain GETs against the
    /// emulator.
    /// </summary>
    private static readonly HttpClient Http = new();

    /// <summary>
    /// The length is the UTF-8 byte count, not the character count, so non-ASCII text such as the
    /// upload in the third test is read in full.
    /// </summary>
    private static IFormFile File(string text, string name = "upload.txt") =>
        new FormFile(new MemoryStream(Encoding.UTF8.GetBytes(text)), 0, Encoding.UTF8.GetByteCount(text), "file", name);

    private static async Task<(IStorageService Storage, long TenantId)> StorageAsync()
    {
        // A new tenant per test gives each test its own folder, so blob names never collide across
        // tests or runs.
        var tenant = await TestHost.NewTenantAsync();
        return (TestHost.Scope(tenant.Id).Get<IStorageService>(), tenant.Id);
    }

    [Fact]
    public async Task A_document_is_stored_replaced_read_and_deleted()
    {
        var (storage, _) = await StorageAsync();

        Assert.True(await storage.CreateReplaceDocument(File("first"), "contract.txt"));
        // Writing the same name again replaces the content and still answers true.
        Assert.True(await storage.CreateReplaceDocument(File("second"), "contract.txt"));
        Assert.Equal("second", Encoding.UTF8.GetString(await storage.GetDocumentByName("contract.txt")));

        var download = await storage.GetDocument("contract.txt");
        // The download keeps the stored name and uses a generic binary content type.
        Assert.Equal(("contract.txt", "application/octet-stream"), (download.FileDownloadName, download.ContentType));
        Assert.Equal("second", await new StreamReader(download.FileStream).ReadToEndAsync());

        Assert.True(await storage.DeleteDocument("contract.txt"));
        // After deletion, reading by name gives an empty array and GetDocument gives null.
        // Deleting again still answers true.
        Assert.Empty(await storage.GetDocumentByName("contract.txt"));
        Assert.Null(await storage.GetDocument("contract.txt"));
        Assert.True(await storage.DeleteDocument("contract.txt"));

        // Empty content is stored successfully, but GetDocument treats a zero-length blob as
        // absent and answers null.
        Assert.True(await storage.CreateReplaceDocument(File(""), "empty.txt"));
        Assert.Null(await storage.GetDocument("empty.txt"));
    }

    [Fact]
    public async Task Uploads_answer_the_blob_address_and_signed_links_download_it()
    {
        var (storage, tenantId) = await StorageAsync();

        var address = await storage.UploadFileAsync(File("from form"), "form.txt");
        var streamAddress = await storage.UploadFileStream(new MemoryStream(Encoding.UTF8.GetBytes("from stream")), "stream.txt");
        // An address is the container address, then the tenant id, then the file name.
        Assert.Equal($"{Container}/{tenantId}/form.txt", address);
        Assert.Equal($"{Container}/{tenantId}/stream.txt", streamAddress);
        // Uploading under an existing name overwrites the blob and answers the same address.
        Assert.Equal(address, await storage.UploadFileAsync(File("same name again", "form.txt"), "form.txt"));

        // The second argument becomes the download file name in the response's
        // Content-Disposition, as checked two lines below.
        var signed = storage.GenerateSasToken("form.txt", "Contract 2025.txt");
        Assert.StartsWith(address + "?", signed);
        using var response = await Http.GetAsync(signed);
        Assert.Equal("from form", await response.Content.ReadAsStringAsync());
        Assert.Equal("Contract 2025.txt", response.Content.Headers.ContentDisposition!.FileName!.Trim('"'));

        var containerSas = storage.GenerateContainerSasToken();
        // The container token is a bare query string starting with '?', so it can be appended to
        // any blob address in the container.
        Assert.StartsWith("?", containerSas);
        Assert.Equal("from stream", await Http.GetStringAsync(streamAddress + containerSas));
        Assert.Equal("from stream", await new StreamReader(await storage.DownloadImageAsync(storage.GenerateSasToken("stream.txt"))).ReadToEndAsync());
        // Without a signature the request fails, so the container is not publicly readable.
        Assert.False((await Http.GetAsync(address)).IsSuccessStatusCode);
    }

    [Fact]
    public async Task Only_addresses_in_the_current_tenants_folder_are_signed()
    {
        var (storage, tenantId) = await StorageAsync();
        var address = await storage.UploadFileAsync(File("mine"), "mine.txt");

        var signed = storage.GetBlobUrlWithSas(address);
        Assert.StartsWith(address + "?", signed);
        Assert.Equal("mine", await Http.GetStringAsync(signed));
        // A name with non-ASCII letters and a space must still come back as an address that, once
        // signed, downloads the blob.
        var named = await storage.UploadFileAsync(File("план"), "план участка.txt");
        Assert.Equal("план", await Http.GetStringAsync(storage.GetBlobUrlWithSas(named)));

        // An address in another tenant's folder, a non-URL, an empty string and a container path
        // with no file are each returned unchanged, unsigned.
        foreach (var other in new[] { $"{Container}/{tenantId + 1}/mine.txt", "not a url", "", $"{Container}/x" })
            Assert.Equal(other, storage.GetBlobUrlWithSas(other));
    }
}
