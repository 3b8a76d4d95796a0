namespace PribeVik.Common.Helpers;

public static class EmailHelper
{
    /// <summary>
    /// Reads the HTML template EmailTemplates/{templateName}.html from the program's output folder.
    /// </summary>
    public static string GetEmailBody(string templateName)
    {
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "EmailTemplates", templateName + ".html"));
    }

    /// <summary>
    /// Replaces every occurrence of each placeholder key in the body with its value.
    /// </summary>
    public static string ReplacePlaceHolder(string body, List<KeyValuePair<string, string>> placeHolders)
    {
        foreach (var placeHolder in placeHolders)
        {
            body = body.Replace(placeHolder.Key, placeHolder.Value);
        }
        return body;
    }
}
