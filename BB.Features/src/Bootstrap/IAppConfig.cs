/*
 * Supplies a crash application id string.
 */
namespace BB.Features.Bootstrap
{
    public interface IAppConfig
    {
        string CrashApplicationId { get; }
    }
}
