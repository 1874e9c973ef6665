/*
 * Decides whether the social network notification module is active for a room. Collect sets
 * IsActive to true only when the relations feature is on and the incoming data has no
 * ftue_tutorial value, then reports Id, Type and that flag. IsActive keeps the last collected
 * result and is false before any Collect.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Bsn;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Bsn.Common
{
    internal class BsnNotificationInfoProvider : IModuleInfoProvider,
        IModuleCollector
    {
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;

        public BsnNotificationInfoProvider(IBingoSocialNetworkSettings bingoSocialNetworkSettings)
        {
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
        }
        
        public bool IsActive { get; private set; }
        public string Id => "bsn_notifications";
        public ModuleType Type => ModuleType.PlugIn;

        public CollectResult Collect(CityModuleDto data)
        {
            IsActive = _bingoSocialNetworkSettings.IsRelationsFeatureActive && data.ftue_tutorial == null;
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
