/*
 * Exposes the current IndicationConfigModel as a read-only property.
 */
namespace BB.Features.IndicationConfig
{
    using BB.Features.IndicationConfig.Models;

    public interface IIndicationConfigProvider
    {
        IndicationConfigModel Config { get; }
    }
}
