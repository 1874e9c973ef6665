/*
 * Declares a factory that asynchronously builds a world view in one of two forms, chosen by a
 * bool, and returns it in an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.StoryTrail.MiniGame.Views;
using Core;

namespace BB.Bingo.RoomModules.StoryTrail.Common
{
    internal interface IStoryTrailWorldViewFactory
    {
        Task<OperationResult<IStoryTrailWorldView>> CreateWorldViewAsync(bool isMiniGameWorld, CancellationToken token);
    }
}
