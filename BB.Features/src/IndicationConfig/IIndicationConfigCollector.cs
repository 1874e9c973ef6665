/*
 * Takes an IndicationConfigDto from the purchase communication models.
 */
namespace BB.Features.IndicationConfig
{
    using BB.Features.Communication.Purchase.Model;

    public interface IIndicationConfigCollector
    {
        void Collect(IndicationConfigDto config);
    }
}
