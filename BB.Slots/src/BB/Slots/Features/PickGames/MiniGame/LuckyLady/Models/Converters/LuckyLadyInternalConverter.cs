/*
 * Adapts the hybrid mini-game converter to this game. It supplies the scatter converter that the
 * base class asks for, configured with this game's action mapping.
 */
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.MiniGame.Common.Models.Converters;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.ScatterGame.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.MiniGame.LuckyLady.Models.Converters
{
    internal class LuckyLadyInternalConverter : HybridPickGameInternalConverter
    {
        public LuckyLadyInternalConverter(MiniGameFrameModel rawModel, bool isRestored) : base(rawModel, isRestored)
        {
        }

        /// <summary>
        /// The hybrid base calls this to get the converter for the scatter part of the frame.
        /// </summary>
        protected override ScatterToPickGameInternalConverter CreateScatterConverter(ScatterGameFrameModel rawModel, bool isRestored)
        {
            var converter = new LuckyLadyScatterConverter(rawModel, isRestored);
            // The action converter must be attached here, or raw pick actions would not be mapped
            // to the game's prize actions.
            converter.WithActionConverter(new LuckyLadyActionConverter());

            return converter;
        }
    }
}
