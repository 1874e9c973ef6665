/*
 * Loads the friend-joined notification view from the path the resolver gives, using default
 * download settings. It returns the view wrapped in an OperationResult for the controller to set
 * up and show.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.NfcPlayingFriends.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.NfcPlayingFriends.Common
{
  public class NfcPlayingFriendsViewsFactory : INfcPlayingFriendsViewsFactory
  {
    private readonly INfcPlayingFriendsPathResolver _pathResolver;
    private readonly ICreateResourceCommand _createResourceCommand;

    public NfcPlayingFriendsViewsFactory(INfcPlayingFriendsPathResolver pathResolver,
        ICreateResourceCommand createResourceCommand)
    {
      _pathResolver = pathResolver;
      _createResourceCommand = createResourceCommand;
    }

    public Task<OperationResult<INfcJoinFriendNotificationView>> CreateFriendJoinNotificationViewAsync(
        CancellationToken token)
    {
      // The path is requested again on each call. Success or failure is whatever the
      // create-resource command reports.
      return _createResourceCommand.ExecuteAsync<INfcJoinFriendNotificationView>(
        _pathResolver.GetFriendJoinNotificationPath(), DownloadSettings.Default, token);
    }
  }
}
