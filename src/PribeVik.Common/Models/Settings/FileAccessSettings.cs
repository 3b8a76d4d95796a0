namespace PribeVik.Common.Models.Settings;

/// <summary>Bound from the "FileAccessSettings" section; no code reads its values yet.</summary>
public class FileAccessSettings
{
}
