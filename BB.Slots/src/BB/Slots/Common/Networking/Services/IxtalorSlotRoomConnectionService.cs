/*
 * Gets a room access token for the session's city and then opens a messaging connection with it.
 * GetRoomConnectionSettingsAsync must run first. It requests the token through a network execution
 * strategy that shows popups on failure. On error 434 it returns reconnect data or asks again as
 * "lobby". On success it passes the matching URL to the settings object and stores the token data
 * in a field. ConnectAsync reads that field to connect, reports a failed connection as error 617,
 * and names the room after the city. A cancellation after any await returns Canceled instead of a
 * result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.City;
using BB.Features.ErrorHandling;
using BB.Ixtalor;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking.Models;
using Core;
using Core.Utils;
using BB.Messaging;
using ApiCommunication.Network;

namespace BB.Slots.Common.Networking.Services
{
    public class IxtalorSlotRoomConnectionService : ISlotRoomConnectionService
    {
        /// <summary>
        /// Static, so every instance shares one logger; each message starts with the session's city
        /// id so the steps of one join can be followed in the log.
        /// </summary>
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("IxtalorSlotRoomConnectionService");

        private readonly Func<IMessagingService> _messagingServiceFactory;
        private readonly ISlotsMachineApi _slotsMachineApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyFactory;
        private readonly ISlotUserSession _slotSession;
        private readonly ISlotErrorHandler _slotErrorHandler;
        private readonly ICitiesRepository _cityRepository;
        private readonly IIxtalorSettins _ixtalorSettins;
        /// <summary>
        /// Written only on a successful settings call and read by ConnectAsync; a later failed or
        /// cancelled call leaves the previous value in place.
        /// </summary>
        private GetIxtalorTokenResponse _getIxtalorTokenResponse;

        public IxtalorSlotRoomConnectionService(
            Func<IMessagingService> messagingServiceFactory,
            ISlotsMachineApi slotsMachineApi,
            Func<INetworkExecutionStrategyBuilder> executionStrategyFactory,
            ISlotUserSession slotSession,
            ISlotErrorHandler slotErrorHandler,
            ICitiesRepository cityRepository,
            IIxtalorSettins ixtalorSettins
            )
        {
            _messagingServiceFactory = messagingServiceFactory;
            _slotsMachineApi = slotsMachineApi;
            _executionStrategyFactory = executionStrategyFactory;
            _slotSession = slotSession;
            _slotErrorHandler = slotErrorHandler;
            _cityRepository = cityRepository;
            _ixtalorSettins = ixtalorSettins;
        }

        /// <summary>
        /// The result is Canceled, Reconnect or Completed; errors other than 434 never surface as
        /// an error result here.
        /// </summary>
        public async Task<RoomConnectionSettingsResult> GetRoomConnectionSettingsAsync(string joinSource,
                                                                                       string joinUserId,
                                                                                       IViewContext viewContext,
                                                                                       CancellationToken cancellationToken)
        {
            Log.Info($"CityId: {_slotSession.CityId}. Getting IXTALOR token...");
            var ixtalorTokenResult = await GetIxtalorTokenAsync(joinSource, joinUserId, viewContext, cancellationToken);
            // Both checks are needed: the token can be cancelled by the caller, or the execution
            // strategy can report its own cancellation through IsCancelled.
            if (cancellationToken.IsCancellationRequested || ixtalorTokenResult.IsCancelled)
            {
                return RoomConnectionSettingsResult.Canceled;
            }

            var response = ixtalorTokenResult.Result;
            // Error 434 either asks for a reconnect to a friend's old city or falls back to a
            // lobby token.
            if (response.IsSuccessful == false && response.ErrorCode == 434)
            {
                // A reconnect needs both a non-blank friend id and a positive old city.
                if (string.IsNullOrWhiteSpace(response.Data.friend_id) == false && response.Data.old_city > 0)
                {
                    // ReconnectData takes the new city, then the old city, then the friend id, all
                    // from the 434 error payload.
                    return RoomConnectionSettingsResult.Reconnect(new ReconnectData(response.Data.new_city, response.Data.old_city, 
                                                                                    response.Data.friend_id));
                }

                // The retry drops the original join source and user id.
                ixtalorTokenResult = await GetIxtalorTokenAsync("lobby", null, viewContext, cancellationToken);
                // The retry is a second await, so cancellation is checked again before its result
                // is read.
                if (cancellationToken.IsCancellationRequested || ixtalorTokenResult.IsCancelled)
                {
                    return RoomConnectionSettingsResult.Canceled;
                }

                response = ixtalorTokenResult.Result;
            }

            // Any remaining failure is reported as cancelled, not as an error.
            if (response.IsSuccessful == false)
            {
                return RoomConnectionSettingsResult.Canceled;
            }

            Log.Info($"CityId: {_slotSession.CityId}. Connecting to room...");
            // The matching URL is handed to the settings before Completed is returned, so they are
            // updated by the time ConnectAsync runs.
            _ixtalorSettins.ProcessMatchingUrl(response.Data.matchingUrl);

            // Stored for ConnectAsync, which must run only after this returned Completed; before
            // that the field is null.
            _getIxtalorTokenResponse = response.Data;
            return RoomConnectionSettingsResult.Completed();
        }

        public async Task<RoomConnectionResult> ConnectAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            Log.Info($"CityId: {_slotSession.CityId}. Connecting IXTALOR token...");
            // A new messaging service is taken from the factory on each call.
            var result = await _messagingServiceFactory().ConnectAsync(_getIxtalorTokenResponse.gameType, _getIxtalorTokenResponse.accessToken, cancellationToken);
            // This is checked before IsFailed, so a connection that fails after cancellation is
            // dropped without an error report.
            if (cancellationToken.IsCancellationRequested)
            {
                return RoomConnectionResult.Canceled;
            }

            if (result.IsFailed)
            {
                // The message is "Can't connect: " plus the exception text, and the exception
                // itself is passed on as well.
                _slotErrorHandler.HandleError(617,
                                              "Can't connect: " + result.Exception.Message,
                                              result.Exception);
                return RoomConnectionResult.Canceled;
            }

            // Room name is the city name plus " n." and the room id, e.g. a city "Rome" with room
            // 12 gives "Rome n.12".
            var cityName = _cityRepository.Get(_slotSession.CityId).Name+" n."+result.RoomId;
            Log.Info($"CityId: {_slotSession.CityId}. Connection successful.");
            // The whole connect result is returned along with the room info, so callers keep
            // access to everything the messaging service produced.
            return RoomConnectionResult.Completed(new RoomInfo(result.RoomId, cityName), result);
        }

        /// <summary>
        /// Each call builds a fresh strategy from the factory. The request lambda reads the
        /// session's CityId only when the strategy runs it.
        /// </summary>
        private Task<OperationResult<UniformResponse<GetIxtalorTokenResponse>>> GetIxtalorTokenAsync(string joinSource, string joinUserId,
                                                                                             IViewContext viewContext, CancellationToken cancellationToken)
        {
            // Connection loss and recoverable errors show popups before the token request; 617 is
            // the same code ConnectAsync reports.
            return _executionStrategyFactory().ShowConnectionLostPopupIfNoInternet(viewContext, cancellationToken)
                                              .ShowErrorPopupIfRecoverableException(617, viewContext, cancellationToken)
                                              .Build<UniformResponse<GetIxtalorTokenResponse>>()
                                              .ExecuteAsync(() => _slotsMachineApi.GetIxtalorTokenAsync(_slotSession.CityId, joinSource, joinUserId), cancellationToken);
        }
    }
}
