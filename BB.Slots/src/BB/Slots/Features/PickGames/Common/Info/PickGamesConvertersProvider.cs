/*
 * Picks the model converter for a scatter, wheel bonus or mini game by looking it up in the
 * registrations held by the injected repository. A CityId of -1 marks the default registration,
 * used when no entry matches the requested city. Scatter lookups throw
 * PickGameRegistrationException when even the default is missing. Mini games have no default and
 * throw when no entry matches both city and index.
 */
using System.Linq;
using BB.Slots.Features.PickGames.MiniGame.Common.Composition;
using BB.Slots.Features.PickGames.ScatterGame.Common.Composition;
using BB.Slots.Features.PickGames.WheelBonus.Common.Composition;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.Common.Info
{
    /// <inheritdoc />
    internal class PickGamesConvertersProvider : IPickGamesConvertersProvider
    {
        private readonly IPickGamesRepository _pickGamesRepository;

        public PickGamesConvertersProvider(IPickGamesRepository pickGamesRepository)
        {
            _pickGamesRepository = pickGamesRepository;
        }

        public IPickGameModelConverter<ScatterGameFrameModel> GetScatterConverter(ScatterGameType type, int cityId)
        {
            // Materialized once so that the exact-city lookup and the default lookup both scan the
            // same registrations filtered by type.
            var registrations = _pickGamesRepository.ScatterRegistrations.Where(r => r.Type == type).ToArray();
            var registration = registrations.FirstOrDefault(r => r.CityId == cityId);

            if (registration == null)
            {
                // Example: a request for city 7 where only cities -1 and 3 are registered for this
                // type falls through to the -1 entry.
                registration = registrations.FirstOrDefault(r => r.CityId == -1); // Take default implementation.
                if (registration == null)
                {
                    throw new PickGameRegistrationException($"Can't find default registration for scatter type {type}!");
                }
            }

            return registration.Converter;
        }

        public IPickGameModelConverter<BonusWheelFrameModel> GetWheelBonusConverter(int cityId)
        {
            var registration = _pickGamesRepository.BonusWheelRegistrations.FirstOrDefault(r => r.CityId == cityId);
            if (registration == null)
            {
                // First, unlike FirstOrDefault, throws InvalidOperationException when no default
                // exists, rather than PickGameRegistrationException.
                registration = _pickGamesRepository.BonusWheelRegistrations.First(r => r.CityId == -1);
            }

            return registration.Converter;
        }

        public IPickGameModelConverter<MiniGameFrameModel> GetMiniGameConverter(int cityId, int gameIndex)
        { 
            // The city must match exactly and gameIndex must pass the In check against the
            // registration's Indexes.
            var registration = _pickGamesRepository.MiniGameRegistrations.FirstOrDefault(r => r.CityId == cityId && gameIndex.In(r.Indexes));
            if (registration == null)
            {
                throw new PickGameRegistrationException($"Can't find registration for mini game index {gameIndex} for city {cityId}!");
            }

            return registration.Converter;
        }
    }
}
