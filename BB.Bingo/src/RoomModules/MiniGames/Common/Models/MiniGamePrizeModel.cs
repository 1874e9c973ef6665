/*
 * Pairs one reward with the skin, mini-game type and instance name used to show it.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.MiniGames.Common.Models
{
    public class MiniGamePrizeModel
    {
        public string Skin;
        
        public MiniGameType Type;
        public string InstanceName;
        
        public RewardModel Rewards;
    }
}
