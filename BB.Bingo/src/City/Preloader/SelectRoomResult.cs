/*
 * Immutable outcome of a room selection, created only through its factory methods because the
 * constructor is private. Each factory sets one flag and keeps the response.
 */
using BB.Features.Communication.City.Model;
using BB.Utils;

namespace BB.Bingo.City.Preloader
{
    public class SelectRoomResult
    {
        /// <summary>
        /// The one result in which every flag is false and Data is null.
        /// </summary>
        public static readonly SelectRoomResult Canceled = new SelectRoomResult(default, default, default, default, default);

        public readonly bool IsSuccessful;
        public readonly bool NeedReconnect;
        public readonly bool AccessBlocked;
        public readonly bool InvitationExpired;
        public readonly SelectRoomResponse Data;

        /// <summary>
        /// Parameters default to false and null, so each factory passes only its own flag and the
        /// data.
        /// </summary>
        private SelectRoomResult(bool isSuccessful = default, bool needReconnect = default, bool accessBlocked = default, bool invitationExpired = default, SelectRoomResponse data = default)
        {
            IsSuccessful = isSuccessful;
            NeedReconnect = needReconnect;
            Data = data;
            AccessBlocked = accessBlocked;
            InvitationExpired = invitationExpired;
        }

        public static SelectRoomResult Completed(SelectRoomResponse response) =>
            new SelectRoomResult(isSuccessful: true, data: response);

        public static SelectRoomResult Reconnect(SelectRoomResponse response) =>
            new SelectRoomResult(needReconnect: true, data: response);

        public static SelectRoomResult Blocked(SelectRoomResponse response) =>
            new SelectRoomResult(accessBlocked: true, data: response);

        public static SelectRoomResult JoinInvitationExpired(SelectRoomResponse response) =>
            new SelectRoomResult(invitationExpired: true, data: response);

        /// <summary>
        /// InvitationExpired and Data are left out of the text, so an expired-invitation result
        /// prints the same as Canceled.
        /// </summary>
        public override string ToString() =>
            new ClassDescriptionBuilder()
                .WithKeyValue(nameof(IsSuccessful), IsSuccessful)
                .WithKeyValue(nameof(NeedReconnect), NeedReconnect)
                .WithKeyValue(nameof(AccessBlocked), AccessBlocked)
                .Build();
    }
}
