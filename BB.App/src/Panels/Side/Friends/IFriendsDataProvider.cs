/*
 * Pages friend view models with a write-only PageSize; ReloadAsync, GetNextAsync and
 * GetPreviousAsync return arrays, PageIndex and FirstIndex report position, and city info is
 * looked up by id.
 */
using BB.App.Panels.Side.Friends.FriendsCenter.Models;
using BB.App.Panels.Side.Friends.Models;
using System.Threading.Tasks;

namespace BB.App.Panels.Side.Friends
{
    public interface IFriendsDataProvider
    {
        int PageSize { set; }

        int PageIndex { get; }

        int FirstIndex { get; }

        int FriendsTotal { get; }

        int FriendsOnline { get; }

        FriendsCenterFriendCityInfo GetFriendCityInfo(int cityId);

        Task<FriendViewModel[]> ReloadAsync();

        Task<FriendViewModel[]> GetNextAsync();

        Task<FriendViewModel[]> GetPreviousAsync();

        void Reset();
    }
}
