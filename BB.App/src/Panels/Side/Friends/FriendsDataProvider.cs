/*
 * Loads the user's friends from the friends API one page at a time and turns each user record into
 * a FriendViewModel, adding city details from the cities repository and a city facade. The page
 * size must be set before any fetch; the page index then moves with next and previous, and each
 * fetch asks for the slice starting at page size × page index. Each fetch replaces the stored
 * response, and the friend total and online count are read from it.
 */
using System;
using System.Threading.Tasks;
using BB.App.Panels.Side.Friends.FriendsCenter.Models;
using BB.App.Panels.Side.Friends.Models;
using BB.Features.City;
using BB.Features.Communication.Friends;
using BB.Features.Communication.Friends.Dto;
using BB.Features.User.Avatar;
using Core;

namespace BB.App.Panels.Side.Friends
{
	public class FriendsDataProvider : IFriendsDataProvider
	{
		private readonly IFriendsApi _friendsApi;
		private readonly Func<int, ICityFacade> _cityFacadeFactory;
		private readonly ICitiesRepository _citiesRepository;

		/// <summary>
		/// The size and the flag are set together by the PageSize setter; ThrowIfLimitIsNotSet
		/// blocks every fetch until that has happened.
		/// </summary>
		private int _pageSize;
		private bool _isPageSizeSet;
		private int _currentPage;

		/// <summary>
		/// Most recent response; FriendsTotal and FriendsOnline always reflect whichever page was
		/// fetched last.
		/// </summary>
		private GetFriendsResponse _friendsDto;

		public FriendsDataProvider(IFriendsApi friendsApi, Func<int, ICityFacade> cityFacadeFactory, ICitiesRepository citiesRepository)
		{
			_friendsApi = friendsApi;
			_cityFacadeFactory = cityFacadeFactory;
			_citiesRepository = citiesRepository;
		}

		public int PageSize
		{
			set
			{
				_pageSize = value;
				_isPageSizeSet = true;
			}
		}

		public int PageIndex { get { return _currentPage; } }
		/// <summary>
		/// Offset of the current page's first friend in the whole list, e.g. page size 8 on page 2
		/// gives 16.
		/// </summary>
		public int FirstIndex { get { return _pageSize * _currentPage; } }
		public int FriendsTotal { get { return _friendsDto.friends.count; } }
		public int FriendsOnline { get { return _friendsDto.friends.online; } }

		public Task<FriendViewModel[]> ReloadAsync()
		{
			ThrowIfLimitIsNotSet();

			return GetInternalAsync(_pageSize * _currentPage);
		}

		public Task<FriendViewModel[]> GetNextAsync()
		{
			ThrowIfLimitIsNotSet();
			// The index changes before the request is made, so it stays changed even if the
			// request throws.
			++_currentPage;

			return GetInternalAsync(_pageSize * _currentPage);
		}

		public Task<FriendViewModel[]> GetPreviousAsync()
		{
			ThrowIfLimitIsNotSet();
			--_currentPage;

			return GetInternalAsync(_pageSize * _currentPage);
		}

		/// <summary>
		/// Only the page index is reset; the page size and the last response are kept.
		/// </summary>
		public void Reset()
		{
			_currentPage = 0;
		}

		/// <summary>
		/// Cities the repository doesn't contain get the Default info instead of a facade lookup.
		/// </summary>
		public FriendsCenterFriendCityInfo GetFriendCityInfo(int cityId)
		{
			if (_citiesRepository.Contains(cityId))
			{
				var city = _cityFacadeFactory(cityId);

				return new FriendsCenterFriendCityInfo(city.City.Name, city.City.IsAvailable, city.Locked);
			}

			return FriendsCenterFriendCityInfo.Default;
		}

		private async Task<FriendViewModel[]> GetInternalAsync(int start)
		{
			_friendsDto = await _friendsApi.GetFriendsAsync(start, _pageSize);

			// A response without a user array is rejected here, before any view model is built.
			if (_friendsDto.friends.users == null)
				throw new AppException("Invalid data");

			var viewModels = new FriendViewModel[_friendsDto.friends.users.Length];

			for (var i = 0; i < _friendsDto.friends.users.Length; i++)
			{
				var friend = _friendsDto.friends.users[i];
				// The city a friend can be joined in also drives the city name, availability and
				// lock flags below.
				var isJoinable = friend.joinable.status;
				var cityId = friend.joinable.cityId;
				var friendCity = GetFriendCityInfo(cityId);

				viewModels[i] = new FriendViewModel
				{
					Id = friend.userId,
					UserName = friend.userName,
					UserLastName = friend.userLastName,
					SocialNetworkUserId = friend.facebookUserId,
					Avatar = friend.avatar.ToModel(),
					AvatarFrameId = friend.avatarFrameId,
					Level = friend.levelNum,
					IsOnline = friend.online.status,
					IsJoinable = isJoinable,
					IsCityAvailable = friendCity.IsCityAvailable,
					CityId = cityId,
					IsFriendCityUnlockedForCurrentUser = !friendCity.IsCityLockedByLevel,
					IsCityLockedByLevel = friendCity.IsCityLockedByLevel,
					CityName = friendCity.CityName,
					Privacy = (BB.Features.User.Models.Privacy)friend.inventoryPrivacy
				};
			}

			return viewModels;
		}

		/// <summary>
		/// Fetch methods call this first, so no request is made and the page index is not changed
		/// until PageSize is set.
		/// </summary>
		private void ThrowIfLimitIsNotSet()
		{
			if (!_isPageSizeSet)
				throw new InvalidOperationException("Limit must be set first");
		}
	}
}
