/*
 * Mini game milestone that adds a win state, a follower node with its fly duration, and
 * follower-fly and explosion events.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingMiniGameMilestoneView : IThanksgivingMilestoneView
    {
        event Action FollowerFly;
        event Action BigExplosion;
        event Action SmallExplosion;

        ContainerNode Follower { get; }
        float FollowerFlyDurationMs { get; }

        void SetStateWin();
    }
}
