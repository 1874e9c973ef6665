/*
 * Reads one flag from dynamic config in the constructor and exposes it through
 * IBingoPointsServiceSettings. The property has no setter, so later config changes are not seen by
 * an existing instance.
 */
using DynamicConfig;
using Telrania.BB.Ioc.Attributes;

namespace BB.Features.BingoPoints.BingoPointsService {
    [Service]
    internal class BingoPointsServiceSettings : IBingoPointsServiceSettings {
        public bool ZuulServiceEnabled { get; }

        public BingoPointsServiceSettings(IDynamicConfig dynamicConfig) {
            ZuulServiceEnabled = dynamicConfig.Get<bool>("zuul_services:friends_points_service:enabled");
        }
    }

    public interface IBingoPointsServiceSettings {
        bool ZuulServiceEnabled { get; }
    }
}
