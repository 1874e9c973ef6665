/*
 * Immutable inputs for IxtalorBingoRoomNetworkConnector.ConnectAsync: game type and access token
 * go to the messaging connect, and EnableV2RoundProtocol gates the new_round_processing login
 * parameter.
 */
namespace BB.Bingo.Room.Common.Communication.Models
{
	public class RoomConnectionSettings
	{
		public readonly string GameType;
		public readonly string AccessToken;
		public readonly bool EnableV2RoundProtocol;

		public RoomConnectionSettings(string gameType, string accessToken, bool enableV2RoundProtocol)
		{
			GameType = gameType;
			AccessToken = accessToken;
			EnableV2RoundProtocol = enableV2RoundProtocol;
		}
	}
}
