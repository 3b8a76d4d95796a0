/*
 * A tenant's id, name and primary domain, as returned by the tenant look-ups.
 */
namespace PribeVik.Application.Ten.Services.Dtos;

public class CreateTenantResDto
{
    public long Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public string PrimaryDomain { get; set; } = string.Empty;
}
