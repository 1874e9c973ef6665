/*
 * Holds the latest indication config. Collect replaces Config with the converted DTO; before the
 * first Collect, or after a null DTO, readers get IndicationConfigModel.Empty.
 */
using BB.Features.Communication.Purchase.Model;
using BB.Features.IndicationConfig.Converters;
using BB.Features.IndicationConfig.Models;

namespace BB.Features.IndicationConfig
{
    public class IndicationConfigProvider : IIndicationConfigProvider, IIndicationConfigCollector
    {
        public void Collect(IndicationConfigDto config)
        {
            Config = config.ToModel();
        }

        public IndicationConfigModel Config { get; private set; } = IndicationConfigModel.Empty;
    }
}
