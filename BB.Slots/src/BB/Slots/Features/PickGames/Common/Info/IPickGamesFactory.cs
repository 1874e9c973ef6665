/*
 * Contract for building controllers for the three pick game kinds: scatter, wheel bonus and mini
 * game. Each method takes an IoC container, a city id, a view context, the container node to draw
 * into and PickGameParams. Scatter also takes a scatter type, and mini game a game index, the same
 * keys the converters provider uses. Each returns a controller whose result is a
 * PickGameResultBase.
 */
using BB.Controllers;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using Monosyne.Scene.V3;
using Ioc;

namespace BB.Slots.Features.PickGames.Common.Info
{
    internal interface IPickGamesFactory
    {
        ControllerWithResultBase<PickGameResultBase> CreateScatterGame(
            IContainer container,
            ScatterGameType gameType,
            int cityId,
            IViewContext context,
            ContainerNode canvas,
            PickGameParams parameters);

        ControllerWithResultBase<PickGameResultBase> CreateWheelBonusGame(
            IContainer container,
            int cityId,
            IViewContext context,
            ContainerNode canvas,
            PickGameParams parameters);

        ControllerWithResultBase<PickGameResultBase> CreateMiniGame(
            IContainer container,
            int cityId,
            int gameIndex,
            IViewContext context,
            ContainerNode canvas,
            PickGameParams parameters);
    }
}
