/*
 * Selects a city room through the city API and turns the response into a SelectRoomResult.
 * ExecuteAsync sends the request through a network execution strategy that can show
 * connection-lost and error popups. It registers the returned room settings with the
 * featured-system expirer, then maps a successful response to Completed or Blocked. A failed
 * response goes to ProcessRoomSettingsErrorAsync, which may call ExecuteAsync again for the lobby
 * of the city the player is already in.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.City.Preloader;
using BB.Controllers;
using BB.Features.Communication.City;
using BB.Features.Communication.City.Model;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem;
using Core;

namespace BB.Bingo.City.Common
{
    public class SelectRoomCommand : ISelectRoomCommand
    {
        private readonly ICityApi _cityApi;
        /// <summary>
        /// The factory is invoked on every request, so each selection builds its own strategy with
        /// its own popup settings and token.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyFactory;

        public SelectRoomCommand(ICityApi cityApi, Func<INetworkExecutionStrategyBuilder> executionStrategyFactory)
        {
            _cityApi = cityApi;
            _executionStrategyFactory = executionStrategyFactory;
        }

        public async Task<SelectRoomResult> ExecuteAsync(CityConnectionSettings settings, IFeaturedSystemExpirer expirer, IViewContext viewContext, CancellationToken token)
        {
            OperationResult<global::ApiCommunication.Network.UniformResponse<SelectRoomResponse>> operationResult = await SelectRoomAsync(settings.CityId, settings.JoinUserId,
                settings.JoinSource, settings.SourceUuid, viewContext, token);

            // Cancellation is checked before the response is touched: a cancelled token or a
            // cancelled operation returns Canceled.
            if (token.IsCancellationRequested || operationResult.IsCancelled)
            {
                return SelectRoomResult.Canceled;
            }

            var uniformResponse = operationResult.Result;
            var roomSettings = uniformResponse.Data;
            // Registration happens before the success check, so the expirer also receives the data
            // of failed responses.
            expirer.Register(roomSettings);

            if (uniformResponse.IsSuccessful)
            {
                // A successful response counts as blocked when its access token is empty and its
                // feature list is not; otherwise it counts as completed.
                return roomSettings.IsCityBlocked()
                    ? SelectRoomResult.Blocked(roomSettings)
                    : SelectRoomResult.Completed(roomSettings);
            }

            // Only failures reach this point, and the raw error code decides the outcome.
            return await ProcessRoomSettingsErrorAsync(uniformResponse.ErrorCode, roomSettings, expirer, viewContext, token);
        }

        private Task<OperationResult<global::ApiCommunication.Network.UniformResponse<SelectRoomResponse>>> SelectRoomAsync(int cityId, string joinFriendId, string joinSource, string sourceUuid, IViewContext viewContext, CancellationToken token)
        {
            // A failure shows an error popup tagged with the FailedToSelectRoom code, and a
            // missing connection shows the connection-lost popup, both in the given view context.
            return _executionStrategyFactory.Invoke()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException((int)CityConnectionService.FailedToSelectRoom, viewContext, token)
                .Build<global::ApiCommunication.Network.UniformResponse<SelectRoomResponse>>()
                .ExecuteAsync(() => _cityApi.SelectAsync(cityId, joinFriendId, joinSource, sourceUuid), token);
        }

        private async Task<SelectRoomResult> ProcessRoomSettingsErrorAsync(long errorCode,
            SelectRoomResponse roomSettings, IFeaturedSystemExpirer expirer, IViewContext viewContext,
            CancellationToken token)
        {
            switch (errorCode)
            {
                // AlreadyInCity: when the response names a non-blank friend id and an old city
                // above zero, the caller is told to reconnect. Otherwise the selection is retried
                // for the "lobby" source of the response's city_id.
                case (long) CityServerErrorCode.AlreadyInCity:
                    if (roomSettings.IsFriendAtAnotherCity())
                    {
                        return SelectRoomResult.Reconnect(roomSettings);
                    }

                    var connectionSettings = new CityConnectionSettings(roomSettings.city_id, "lobby");
                    // The retry runs the whole ExecuteAsync path again, including popups, expirer
                    // registration and error mapping.
                    return await ExecuteAsync(connectionSettings, expirer, viewContext, token);

                case (long)CityServerErrorCode.InvitationExpired:
                    return SelectRoomResult.JoinInvitationExpired(roomSettings);

                // Any other error code maps to Canceled, the same result a user cancellation
                // gives.
                default:
                    return SelectRoomResult.Canceled;
            }
        }
    }
}
