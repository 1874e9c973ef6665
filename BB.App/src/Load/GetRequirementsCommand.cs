/*
 * Reads the integer "game:supported_version" from dynamic config, converts it to text with
 * VersionConverter and wraps it in a RequirementsModel. Because the model comes from a
 * constructor, Execute never returns null.
 */
using BB.App.Load.Models;
using BB.Features.Communication.Utils;
using DynamicConfig;

namespace BB.App.Load
{
    public sealed class GetRequirementsCommand : IGetRequirementsCommand
    {
        private readonly IDynamicConfig _dynamicConfig;

        public GetRequirementsCommand(IDynamicConfig dynamicConfig)
        {
            _dynamicConfig = dynamicConfig;
        }

        public RequirementsModel Execute()
        {
            var minSupportedVersion = VersionConverter.ConvertToTextFormat(
                _dynamicConfig.Get<int>("game:supported_version"));
            
            return new RequirementsModel(minSupportedVersion);
        }
    }
}
