/*
 * Registration data for a mini pick-game, which adds a set of game indexes to the city, controller
 * type and converter held by the base. Create takes the controller type from TGame, and the
 * constraints tie that controller to a pick-game view.
 */
using System;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Composition;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Utils;

namespace BB.Slots.Features.PickGames.MiniGame.Common.Composition
{
    internal class MiniGameRegistrationInfo : PickGameRegistrationInfo<MiniGameFrameModel>
    {
        public readonly int[] Indexes;
        
        private MiniGameRegistrationInfo(int cityId, int[] indexes, Type gameCtrlType, IPickGameModelConverter<MiniGameFrameModel> converter) : 
            base(cityId, gameCtrlType, converter)
        {
            Indexes = indexes;
        }

        public static MiniGameRegistrationInfo Create<TGame, TView>(IPickGameModelConverter<MiniGameFrameModel> converter, int cityId, params int[] indexes) 
            where TGame : PickGameController<TView> where TView : IPickGameView
        {
            // When indexes is null or empty, the game registers for index 0 only.
            if (indexes.IsNullOrEmpty()) 
                indexes = new[] {0};
            
            return new MiniGameRegistrationInfo(cityId, indexes, typeof(TGame), converter);
        }
    }
}
