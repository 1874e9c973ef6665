/*
 * Loads city event data from server requests into the city events repository and notifies
 * listeners. A full CityEventsGroup payload replaces the repository contents through Set. A
 * SelectedCityEventsGroup payload hands the affected city ids and the new events to
 * RemoveAndUpdate. Both paths convert DTOs to RoomEventModel and check for an event id reused with
 * another event type in the same city, logging and reporting each conflict. They then raise
 * Updated through the game thread environment.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BB.Features.Communication;
using XLog;
using Monosyne.Threading;
using BB.Features.CityEvents.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.CityEvents.Common;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Utils;
using BB.Utils;

namespace BB.Features.CityEvents
{
    /// <summary>
    /// Server payload of event arrays per key; the processor treats each key as a requested city
    /// id.
    /// </summary>
    public class SelectedCityEventsGroup
    {
        public readonly Dictionary<int, BlitzEventDto[]> Group;

        public SelectedCityEventsGroup() 
            => Group = new Dictionary<int, BlitzEventDto[]>();
    }
    
    public class CityEventsUpdateProcessor
        : ICityEventsUpdateProcessor
        , IRequestCollector<CityEventsGroup>
        , IRequestCollector<SelectedCityEventsGroup>
        , ICityEventsEventsProducer
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CityEventsUpdateProcessor));
        
        private readonly ICityEventsRepository _cityEventsRepository;
        private readonly IThreadEnvironment _gameThreadEnvironment;
        private readonly IErrorHandler _errorHandler;
        private readonly ISceneHolder _sceneHolder;

        public event Action Updated = () => {};

        public CityEventsUpdateProcessor(ICityEventsRepository cityEventsRepository
            , IThreadEnvironment gameThreadEnvironment
            , IErrorHandler errorHandler
            , ISceneHolder sceneHolder)
        {
            _cityEventsRepository = cityEventsRepository;
            _gameThreadEnvironment = gameThreadEnvironment;
            _errorHandler = errorHandler;
            _sceneHolder = sceneHolder;
        }
        
        /// <summary>
        /// Flattens every group's per-city arrays into one model array, checks that array against
        /// itself for conflicting ids, then sets it as the repository's contents.
        /// </summary>
        public void Collect(IDataEnumerator<CityEventsGroup> enumerator)
        {
            var models = enumerator
                .Enumerate()
                .SelectMany(ev => ev.Group)
                .SelectMany(ev => ev.Value)
                .Select(ev => ev.ToDataModel()).ToArray();
            
            ValidateCityEventsForDuplicatedEventIds(models, models);
            
            _cityEventsRepository.Set(models);
            
            RepositoryUpdated();
        }

        public void Collect(IDataEnumerator<SelectedCityEventsGroup> enumerator)
        {
            Collect(enumerator.Enumerate());
        }
        
        public void Collect(IEnumerable<SelectedCityEventsGroup> selectedCityEvents)
        {
            IEnumerable<RoomEventModel> cityEvents = Enumerable.Empty<RoomEventModel>();
            IEnumerable<int> requestedcityIds = Enumerable.Empty<int>();
            
            foreach (var group in selectedCityEvents)
            {
                // Keys are collected even when their array is empty, so a city listed with no
                // events is still passed to RemoveAndUpdate.
                requestedcityIds = Enumerable.Concat(requestedcityIds, group.Group.Keys);

                cityEvents = Enumerable.Concat(cityEvents, group.Group.Values.SelectMany(v => v).Select(ev => ev.ToDataModel()));
            }

            // While a city scene is shown and its RefId parses as an int, that city id joins the
            // requested ids.
            if (_sceneHolder.IsCityScene && int.TryParse(_sceneHolder.RefId, out var refId))
            {
                requestedcityIds = Enumerable.Concat(requestedcityIds, Enumerable.Repeat(refId, 1));
            }
            
            var eventsArray = cityEvents.ToArray();
            
            // Requested ids plus the cities of received events, without duplicates. For example,
            // keys {3,4}, events in cities 3 and 7, and scene city 4 give [3,4,7].
            var cityIds = Enumerable.Concat(requestedcityIds, eventsArray.Select(ev => ev.CityId)).Distinct().ToArray();
            
            // Repository events whose city is outside cityIds; the new events are checked against
            // these.
            var existing = _cityEventsRepository.GetAll().Where(ex => !Enumerable.Contains(cityIds, ex.CityId)).ToArray();
                
            ValidateCityEventsForDuplicatedEventIds(eventsArray, existing);
            
            _cityEventsRepository.RemoveAndUpdate(cityIds, eventsArray);

            RepositoryUpdated();
        }
        
        private void RepositoryUpdated()
        {
            // Updated is passed as a delegate value, so the handlers subscribed at this call are
            // the ones handed to MarshalAsync.
            _gameThreadEnvironment.MarshalAsync(Updated);
        }

        /// <summary>
        /// Reports each event id once. For every event it looks for entries in the same city with
        /// the same EventId but another BlitzEventType, and marks the ids it finds as processed.
        /// For example, A(city 1, id 5, AutoDaub) then B(city 1, id 5, FastCalls), checked against
        /// themselves: A finds B and reports it, and B is skipped because id 5 is already
        /// processed.
        /// </summary>
        private void ValidateCityEventsForDuplicatedEventIds(RoomEventModel[] events, RoomEventModel[] existing)
        {
            var processed = new HashSet<int>();

            foreach (var ev in events)
            {
                existing
                    .Where(ex => !processed.Contains(ex.EventId)) // Skip if duplicate found already
                    .Where(ex => ex.CityId == ev.CityId) // Error should appear only if 2 events are for the same city
                    .Where(ex => ex.EventId == ev.EventId && ex.BlitzEventType != ev.BlitzEventType)
                    .ForEach(duplicate => 
                    {
                        processed.Add(duplicate.EventId);

                        var message = $"Duplicated city event ids found. First event - EventId: {duplicate.EventId}, BlitzEventType: {duplicate.BlitzEventType}, CityId: {duplicate.CityId}," +
                                      $" second event - EventId: {ev.EventId}, BlitzEventType: {ev.BlitzEventType}, CityId: {ev.CityId}";
                                      
                        Log.Warn(message);

                        _errorHandler.Handle (new ReportableError(
                            ErrorCode.SuspiciousEventDataReceived,
                            message
                        ));
                    });

                // Adding the event's own id also stops later events with this id from being
                // reported.
                processed.Add(ev.EventId);
            }
        }
    }
}
