/*
 * Mini game character component contract. It reports local and world positions and a follower
 * count, and initializes or sets progress. It switches between start-run and stop-run states and
 * handles followers: shown, set for pre-round, or collected from a milestone node.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingCharacterComponent
    {
        Vector2D Position { get; }
        Vector2D WorldPosition { get; }
        int FollowersCount { get; }
        void InitProgress(int value, int maxValue);
        void SetProgressStatic(float value);
        Task SetStateStartRunAsync();
        Task SetStateStopRunAsync();
        void ShowFollower(IThanksgivingCharacterFollowerView followerView);
        void SetPreRoundFollowers(IContentView followerView, int count, string resourceTag);
        void CollectFollower(ContainerNode milestoneViewFollower);
        Vector2D GetPositionForNextFollower();
        /// <summary>
        /// Returns an interval action moving to a position over a duration in milliseconds, for the
        /// caller to run.
        /// </summary>
        AbstractIntervalAction GetMoveAction(Vector2D moveToPosition, int durationMs);
    }
}
