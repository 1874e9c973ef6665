/*
 * Connects to the bingo room through the messaging service and returns room data that arrives
 * separately as a ROOM_SETTINGS message. ConnectAsync subscribes to that message before connecting
 * and sends login parameters built from the profile, inventory, badges and round-processing
 * settings. It then waits for the room settings and stamps them with the game and room ids from
 * the connect result. On failure or cancellation it reports an unsuccessful result, first
 * disconnecting if the connection had succeeded. _roomInfoAwaiter is replaced on each ConnectAsync
 * call and completed by the message handler.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Features.AchievementBadges;
using BB.Features.CityDisconnect;
using BB.Features.Communication;
using BB.Features.Ixtalor;
using BB.Messaging;
using Monosyne;

namespace BB.Bingo.Room.Common.Communication.Ixtalor
{
    public class IxtalorBingoRoomNetworkConnector : IBingoRoomNetworkConnector
    {
	    private readonly IMessagingService _messagingService;
	    private readonly IRoundProcessingSettings _roundProcessingSettings;
	    private readonly GameSession _gameSession;
	    private readonly ICompletedAchievementBadgesProvider _completedAchievementBadgesProvider;
	    private readonly IAdditionalIxtalorLoginParametersRepository _additionalIxtalorLoginParametersRepository;

	    public IxtalorBingoRoomNetworkConnector(IMessagingService messagingService, IRoundProcessingSettings roundProcessingSettings, GameSession gameSession, ICompletedAchievementBadgesProvider completedAchievementBadgesProvider,
		    IAdditionalIxtalorLoginParametersRepository additionalIxtalorLoginParametersRepository)
	    {
		    _messagingService = messagingService;
		    _roundProcessingSettings = roundProcessingSettings;
		    _gameSession = gameSession;
		    _completedAchievementBadgesProvider = completedAchievementBadgesProvider;
		    _additionalIxtalorLoginParametersRepository = additionalIxtalorLoginParametersRepository;
	    }

	    public bool IsConnected => _messagingService.IsConnected;

	    /// <summary>
	    /// Completed with the first ROOM_SETTINGS payload, or with null on cancellation. Any later
	    /// TrySetResult has no effect.
	    /// </summary>
	    private TaskCompletionSource<RoomDataModel> _roomInfoAwaiter;

	    public async Task<BingoMessagingConnectResult> ConnectAsync(RoomConnectionSettings settings, CancellationToken token)
	    {
		    // Subscribing before connecting means a ROOM_SETTINGS message sent during login still
		    // reaches the handler. The using block removes the subscription on every return path.
		    using (Subscribe<RoomDataModel>(RoomSettingsHandler, "ROOM_SETTINGS"))
		    {
			    _roomInfoAwaiter = new TaskCompletionSource<RoomDataModel>();

			    // Cancellation completes the wait for room info with null instead of leaving it
			    // pending.
			    token.Register(() => { _roomInfoAwaiter.TrySetResult(null); });

			    var connectionOperation = await _messagingService.ConnectAsync(settings.GameType, settings.AccessToken,
				    CreateLoginParameters(settings.EnableV2RoundProtocol), token);

			    if (!connectionOperation.IsSuccessful || token.IsCancellationRequested)
			    {
				    // Only a connection that actually succeeded is closed before reporting
				    // failure.
				    if (connectionOperation.IsSuccessful)
				    {
					    await _messagingService.DisconnectAsync();
				    }

				    return new BingoMessagingConnectResult(false, null, connectionOperation.Exception);
			    }

			    // Waits until a ROOM_SETTINGS payload arrives or the token is cancelled; there is
			    // no separate timeout here.
			    var roomDataModel = await _roomInfoAwaiter.Task;

			    // Cancellation completes the awaiter with null, so this check has to come before
			    // the fields are written.
			    if (token.IsCancellationRequested)
			    {
				    await _messagingService.DisconnectAsync();
				    return new BingoMessagingConnectResult(false, null, connectionOperation.Exception);
			    }

			    // The ids come from the connect operation, overwriting whatever the room settings
			    // payload held.
			    roomDataModel.game_id = connectionOperation.GameId;
			    roomDataModel.room_id = connectionOperation.RoomId;

			    return new BingoMessagingConnectResult(true, roomDataModel, null);
		    }
	    }

	    public Task<MessagingDisconnectResult> DisconnectAsync(CancellationToken cancellationToken)
	    {
		    return _messagingService.DisconnectAsync();
	    }

	    private IDisposable Subscribe<T>(System.Action<T> action, string messageType) where T: class
	    {
		    // Unwraps the message so the given action receives only the payload.
		    void Handler(Message<T> message) 
		    {
			    action.Invoke(message.Payload);
		    }

		    return _messagingService.Messenger.Subscribe<T>(Handler, messageType);
	    }

	    private void RoomSettingsHandler(RoomDataModel roomDataModel)
	    {
		    _roomInfoAwaiter.TrySetResult(roomDataModel);
	    }

	    private Dictionary<string, object> CreateLoginParameters(bool enableV2RoundProtocol)
	    {
		    bool newRoundProcessingEnabled = _roundProcessingSettings.NewRoundProcessingEnabled;
		    // Falls back to an empty string so the flag key is present even without a profile
		    // flag.
		    var flag = !_gameSession.UserProfile.HasFlag ? string.Empty : _gameSession.UserProfile.Flag;

		    var result = new Dictionary<string, object>
		    {
			    ["isNewClient"] = 1,
			    ["badge"] = "0",
			    ["flag"] = flag,
			    ["keep_alive_support"] = true,
			    ["badges"] = _completedAchievementBadgesProvider.GetBadges(AchievementBadgePlace.Achievements, AchievementBadgePlace.Bingo),
			    ["new_round_processing"] = newRoundProcessingEnabled && enableV2RoundProtocol,
			    ["frame"] = _gameSession.UserInventory.FrameId.ToString()
		    };

		    AddAdditionalParametersToMatchRequest(result);

		    return result;
	    }

	    /// <summary>
	    /// Because of Conditional, calls to this method are compiled out unless DEV_BUILD is
	    /// defined. In DEV_BUILD builds, extra parameters overwrite base keys of the same name.
	    /// </summary>
	    [System.Diagnostics.Conditional("DEV_BUILD")]
	    private void AddAdditionalParametersToMatchRequest(Dictionary<string, object> originalParameters)
	    {
		    var additionalParameters = _additionalIxtalorLoginParametersRepository.AdditionalParameters;

		    foreach (var additionalParameter in additionalParameters)
		    {
			    originalParameters[additionalParameter.Key] = additionalParameter.Value;
		    }
	    }
    }
}
