using System.ComponentModel;
using System.Reflection;

namespace Landarel.Framework.Extensions;

public static class EnumExtensions
{
    /// <summary>
    /// Gives the text of the member's [Description], or else the member's name.
    /// </summary>
    public static string GetDescription(this Enum value)
    {
        return value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
    }
}
