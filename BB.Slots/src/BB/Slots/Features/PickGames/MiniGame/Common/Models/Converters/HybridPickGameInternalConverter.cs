/*
 * Turns a raw mini-game frame into a pick game model by reusing the scatter game conversion. The
 * constructor copies the shared fields into a scatter frame and uses the hybrid state as its
 * scatter state. Convert then runs the scatter converter from the subclass and attaches the
 * mini-game rewards to the initial state.
 */
using System;
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;
using BB.Slots.Features.PickGames.MiniGame.LuckyLady.Utils;
using BB.Slots.Features.PickGames.ScatterGame.Common.Models.Converters;
using BB.Utils;

namespace BB.Slots.Features.PickGames.MiniGame.Common.Models.Converters
{
    internal abstract class HybridPickGameInternalConverter
    {
        private readonly MiniGameFrameModel _rawModel;
        private readonly ScatterGameFrameModel _legacyModel;
        private readonly bool _isRestored;

        protected HybridPickGameInternalConverter(MiniGameFrameModel rawModel, bool isRestored)
        {
            _rawModel = rawModel;
            _isRestored = isRestored;
            // The constructor reads rawModel.ScatterState directly, so rawModel and its
            // ScatterState must not be null or a NullReferenceException is thrown here.
            _legacyModel = new ScatterGameFrameModel
            {
                ApparatusId = rawModel.ApparatusId,
                FrameId = rawModel.FrameId,
                IsPlayed = rawModel.IsPlayed,
                Name = rawModel.Name,
                Rewards = rawModel.Rewards,
                ScatterState = rawModel.ScatterState.HybridState
            };
        }
        
        public PickGameModel Convert()
        {
            PickGameModel model = CreateScatterConverter(_legacyModel, _isRestored).Convert();
            // The scatter conversion knows nothing of mini-game rewards, so they are added after
            // it returns.
            model.InitialState.MiniGameState = ConvertMiniGameState(_rawModel);
            return model;
        }

        protected MiniGameState ConvertMiniGameState(MiniGameFrameModel rawModel)
        {
            // If either state level is null, Rewards is null instead of throwing.
            return new MiniGameState
            {
                Rewards = rawModel.ScatterState?.HybridState?.Rewards
            };
        }

        protected abstract ScatterToPickGameInternalConverter CreateScatterConverter(ScatterGameFrameModel rawModel, bool isRestored);
    }
}
