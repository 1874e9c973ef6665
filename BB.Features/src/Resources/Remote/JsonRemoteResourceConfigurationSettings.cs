/*
 * Configuration settings that name the resource map file "resources.json"; every other setting
 * comes from the shared base class.
 */
using BB.Assets;
using BB.Features.Resources.Remote.Models;
using Core;
using Core.Network;
using Core.Utils;
using RemoteResources;

namespace BB.Features.Resources.Remote
{
    internal class JsonRemoteResourceConfigurationSettings : RemoteResourceConfigurationSettingsBase
    {
        public override string MapFileName => "resources.json";
    }
}
