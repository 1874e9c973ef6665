/*
 * Builds the controller for a scatter, wheel bonus or mini game. It chooses a registration with
 * the same rules as the converters provider: exact city first, then the CityId -1 default, except
 * for mini games. The chosen registration's key is passed to the controller factory together with
 * the parameters and IoC container. The view context and canvas are then attached before Build.
 * All three methods return the controller typed as ControllerWithResultBase<PickGameResultBase>.
 */
using System.Linq;
using BB.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.MiniGame.Common.Composition;
using BB.Slots.Features.PickGames.ScatterGame.Common.Composition;
using BB.Slots.Features.PickGames.WheelBonus.Common.Composition;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Utils;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.Common.Info
{
    /// <inheritdoc />
    internal class PickGamesFactory : IPickGamesFactory
    {
        private readonly IControllerFactory _controllerFactory;
        private readonly IPickGamesRepository _gamesRepository;

        public PickGamesFactory(IControllerFactory controllerFactory, IPickGamesRepository gamesRepository)
        {
            _controllerFactory = controllerFactory;
            _gamesRepository = gamesRepository;
        }

        public ControllerWithResultBase<PickGameResultBase> CreateScatterGame(IContainer container, ScatterGameType gameType, int cityId, IViewContext context, ContainerNode canvas, PickGameParams parameters)
        {
            // Filtering by game type first keeps a default registered for another scatter type
            // from being picked.
            var registrations = _gamesRepository.ScatterRegistrations.Where(r => r.Type == gameType).ToArray();
            var registration = registrations.FirstOrDefault(r => r.CityId == cityId);
            if (registration == null)
            {
                // Falls back to the CityId -1 registration. The exception below is raised only
                // when this type has no default either.
                registration = registrations.FirstOrDefault(r => r.CityId == -1); // Take default implementation.
                if (registration == null)
                {
                    throw new PickGameRegistrationException($"Can't find default registration for scatter type {gameType}!");
                }
            }

            // The registration key selects which concrete controller type the factory resolves.
            // Context and canvas are attached to the builder before Build creates the controller.
            return _controllerFactory
                .CreateExByTypeKeyed<ControllerWithResultBase<PickGameResultBase>, PickGameParams>(parameters, registration.GetRegistrationKey(), container)
                .WithContext(context)
                .WithCanvas(canvas)
                .Build();
        }

        public ControllerWithResultBase<PickGameResultBase> CreateWheelBonusGame(IContainer container, int cityId, IViewContext context, ContainerNode canvas, PickGameParams parameters)
        {
            var registration = _gamesRepository.BonusWheelRegistrations.FirstOrDefault(r => r.CityId == cityId);
            if (registration == null)
            {
                // With no default wheel registration, First throws InvalidOperationException
                // instead of the custom exception.
                registration = _gamesRepository.BonusWheelRegistrations.First(r => r.CityId == -1);
            }

            return _controllerFactory
                .CreateExByTypeKeyed<ControllerWithResultBase<PickGameResultBase>, PickGameParams>(parameters, registration.GetRegistrationKey(), container)
                .WithContext(context)
                .WithCanvas(canvas)
                .Build();
        }

        public ControllerWithResultBase<PickGameResultBase> CreateMiniGame(IContainer container, int cityId, int gameIndex, IViewContext context, ContainerNode canvas, PickGameParams parameters)
        {
            // Mini games need a registration that matches both the city and, through In, its
            // Indexes, and there is no -1 fallback.
            var registration = _gamesRepository.MiniGameRegistrations.FirstOrDefault(r => r.CityId == cityId && gameIndex.In(r.Indexes));
            if (registration == null)
            {
                throw new PickGameRegistrationException($"Can't find registration for mini game index {gameIndex} for city {cityId}!");
            }

            // The controller is built the same way as for scatter and wheel games, only with the
            // mini-game registration key.
            return _controllerFactory
                .CreateExByTypeKeyed<ControllerWithResultBase<PickGameResultBase>, PickGameParams>(parameters, registration.GetRegistrationKey(), container)
                .WithContext(context)
                .WithCanvas(canvas)
                .Build();
        }
    }
}
