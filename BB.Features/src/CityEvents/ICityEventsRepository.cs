/*
 * Declares storage of room event models: Set replaces them with an array, and RemoveAndUpdate
 * takes city ids together with new models. It also reads all models, the ids of cities that have
 * events, and a city's active events, optionally of one type.
 */
using System.Collections.Generic;
using BB.Features.CityEvents.Models;

namespace BB.Features.CityEvents
{
    public interface ICityEventsRepository
    {
        void Set(RoomEventModel[] models);

        void RemoveAndUpdate(int[] cityIds, RoomEventModel[] models);

        RoomEventModel[] GetAll();

        IEnumerable<int> GetEventsCityIds();

        IEnumerable<RoomEventModel> GetActive(int cityId);

        IEnumerable<RoomEventModel> GetActive(int cityId, RoomEventTypes eventType);
    }
}
