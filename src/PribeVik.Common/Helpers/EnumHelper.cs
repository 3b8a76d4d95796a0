using System.ComponentModel;

namespace PribeVik.Common.Helpers;

public static class EnumHelper
{
    /// <summary>
    /// The Description attribute of an enum value, or the value's name when it has none.
    /// </summary>
    public static string DescriptionAttr(this Enum source)
    {
        var field = source.GetType().GetField(source.ToString());
        var attribute = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
        return attribute?.Description ?? source.ToString();
    }
}
