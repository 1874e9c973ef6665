/*
 * Full definition of one mini-game. Type selects the controller, Endpoint and Type go into step
 * requests, DisableTime is the countdown second at which betting closes, and an empty Bets array
 * makes the controller fail at start.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Modules.Features.Slots.Reels;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.MiniGames.Common.Models
{
    public class MiniGameModel
    {
        public string Skin;
        public string Endpoint;
        public int DisableTime;
        public MiniGameType Type;

        public MiniGameBetModel[] Bets;
        public MiniGameTooltipModel Tooltip;

        public Dictionary<string, int> AnimationWeights;
        
        public MiniGameBehaviourModel MobileBehaviour;
        public MiniGameBehaviourModel NonMobileBehaviour;

        public ReelSymbolModel[] Symbols;
    }
}
