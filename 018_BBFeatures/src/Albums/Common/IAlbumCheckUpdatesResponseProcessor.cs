using BB.Features.Communication.User.Model;

namespace BB.Features.Albums.Common
{
	/// <summary>
	/// Refreshes the album statuses from a check-updates response.
	/// </summary>
	public interface IAlbumCheckUpdatesResponseProcessor
	{
		void Process(CheckUpdatesResponse response);
	}
}
