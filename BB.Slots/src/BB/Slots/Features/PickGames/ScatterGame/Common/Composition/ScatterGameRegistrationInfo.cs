/*
 * Bundles what is needed to register one scatter pick game: its scatter type, an optional city id,
 * the controller type to create and the converter that turns a ScatterGameFrameModel into a
 * PickGameModel. The constructor is private, so every instance comes from Create.
 */
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Composition;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Models.Converters;
using BB.Slots.Features.PickGames.Common.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.Common.Composition
{
    class ScatterGameRegistrationInfo : PickGameRegistrationInfo<ScatterGameFrameModel>
    {
        public readonly ScatterGameType Type;

        private ScatterGameRegistrationInfo(int cityId, ScatterGameType type, System.Type gameCtrlType, IPickGameModelConverter<ScatterGameFrameModel> converter)
            : base(cityId, gameCtrlType, converter)
        {
            Type = type;
        }

        /// <summary>
        /// The generic constraints check at compile time that TGame is a PickGameController for an
        /// IPickGameView, and only typeof(TGame) is kept. cityId defaults to -1 when the caller
        /// gives none.
        /// </summary>
        public static ScatterGameRegistrationInfo Create<TGame, TView>(ScatterGameType type, IPickGameModelConverter<ScatterGameFrameModel> converter, int cityId = -1)
            where TGame : PickGameController<TView> where TView : IPickGameView
        {
            return new ScatterGameRegistrationInfo(cityId, type, typeof(TGame), converter);
        }
    }
}
