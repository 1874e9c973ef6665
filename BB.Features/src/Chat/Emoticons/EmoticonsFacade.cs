/*
 * Answers questions about smileys by combining the repository, the animated-resource provider and
 * the current game session. Lookups by code and resource checks pass straight through, while
 * CanUseSmiley derives a usage state from the smiley's prices and level and from the player's
 * level and owned set.
 */
using BB.Features.Chat.Models;
using BB.Features.Communication;

namespace BB.Features.Chat.Emoticons
{
    internal class EmoticonsFacade : IEmoticonsFacade
    {
        private readonly IEmoticonsRepository _emoticonsRepository;
        private readonly GameSession _gameSession;
        private readonly IEmoticonsProvider _emoticonsProvider;

        
        public EmoticonsFacade(IEmoticonsRepository emoticonsRepository, GameSession gameSession,
                               IEmoticonsProvider emoticonsProvider)
        {
            _emoticonsRepository = emoticonsRepository;
            _gameSession = gameSession;
            _emoticonsProvider = emoticonsProvider;
        }
    

        public bool TryGetSmiley(string smiley, out SmileyModel smileyModel)
        {
            return _emoticonsRepository.TryGet(smiley, out smileyModel);
        }


        public bool ResourcesAvailable(SmileyModel smiley)
        {
            return _emoticonsProvider.ContainsAnimatedEmoticon(smiley.Id);
        }


        /// <summary>
        /// Checks run in order. System comes first. A smiley whose credit price, price and level
        /// are all zero is Available regardless of ownership. Otherwise a level above the player's
        /// blocks use before ownership is checked: a level 5 smiley for a level 3 player gives
        /// LevelLocked even when owned.
        /// </summary>
        public EmoticonState CanUseSmiley(SmileyModel smiley)
        {
            if (smiley.IsSystem)
            {
                return EmoticonState.System;
            }

            if (smiley.CreditPrice == 0 && smiley.Price == 0 && smiley.Level == 0)
            {
                return EmoticonState.Available;
            }
            
            if(smiley.Level > _gameSession.UserInventory.LevelInfo.Level)
            {
                return EmoticonState.LevelLocked;
            }
            
            if (!_gameSession.GameInfo.Smilies.Contains(smiley.Id))
            {
                return EmoticonState.Purchasable;
            } 

            return EmoticonState.Available;
        }
    }
}
