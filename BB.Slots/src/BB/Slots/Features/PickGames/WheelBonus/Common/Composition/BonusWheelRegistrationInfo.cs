/*
 * Registration data for wheel bonus games, typed to BonusWheelFrameModel frames.
 */
using System;




using BB.Slots.Features.PickGames.Common.Composition;

namespace BB.Slots.Features.PickGames.WheelBonus.Common.Composition
{
    using BB.Slots.Common.Networking.Models.SpinResult;

    using Slots.Features.PickGames.Common.Controllers;
    using Slots.Features.PickGames.Common.Models.Converters;
    using Slots.Features.PickGames.Common.Views;

    internal class BonusWheelRegistrationInfo : PickGameRegistrationInfo<BonusWheelFrameModel>
    {
        private BonusWheelRegistrationInfo(int cityId, Type gameCtrlType, IPickGameModelConverter<BonusWheelFrameModel> converter) : base(cityId, gameCtrlType, converter)
        {
        }

        /// <summary>
        /// This factory is the only way to build an instance, since the constructor is private. The
        /// constraints tie the controller type to its view type at compile time, but only
        /// typeof(TGame), the converter and cityId (default -1) are stored.
        /// </summary>
        public static BonusWheelRegistrationInfo Create<TGame, TView>(IPickGameModelConverter<BonusWheelFrameModel> converter, int cityId = -1) where TGame : PickGameController<TView>
                                                                                                                                               where TView : IPickGameView
            => new BonusWheelRegistrationInfo(cityId, typeof(TGame), converter);
    }
}
