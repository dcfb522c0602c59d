using Microsoft.Extensions.Logging;

namespace Landarel.Framework.Extensions;

public static class ExceptionExtensions
{
    /// <summary>
    /// Logs the exception as an error.
    /// </summary>
    public static void Log(this Exception exception, ILogger logger)
    {
        logger.LogError(exception, "{Message}", exception.Message);
    }
}
