using BB.Features.Albums.Common.Communication;

namespace BB.Features.Albums.Common.Layout
{
	/// <summary>
	/// Gets and caches a friend's album data.
	/// </summary>
	internal interface IFriendDataFacade : IDataFacade<GetFriendDataResponse>
	{
	}
}
