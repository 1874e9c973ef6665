/*
 * Contract for fetching online friend ids as an OnlineFriendsDto, through a task that takes no
 * cancellation token.
 */
using BB.Bingo.RoomModules.NfcPlayingFriends.Common.Communication.Models;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.NfcPlayingFriends.Common.Communication
{
    public interface INfcPlayingFriendsApi
    {
        Task<OnlineFriendsDto> GetOnlineFriendsIdsAsync();
    }
}
