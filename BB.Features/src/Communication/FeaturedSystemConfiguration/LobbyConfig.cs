/*
 * Game configuration that adds lobby version, progression scheme, boosts UI flag and a lobby3
 * activation value to GameConfigBase.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Communication.FeaturedSystemConfiguration
{
    public class LobbyConfig : GameConfigBase
    {
        public int lobbyVersion;
        public int progressionScheme;
        public int boostsUIActive;
        public long lobby3ActivationDate;
    }
}
