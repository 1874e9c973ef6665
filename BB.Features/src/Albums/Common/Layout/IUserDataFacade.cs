using BB.Features.Albums.Common.Communication;

namespace BB.Features.Albums.Common.Layout
{
	/// <summary>
	/// Gets and caches the player's own album data.
	/// </summary>
	internal interface IUserDataFacade : IDataFacade<GetDataResponse>
	{
	}
}
