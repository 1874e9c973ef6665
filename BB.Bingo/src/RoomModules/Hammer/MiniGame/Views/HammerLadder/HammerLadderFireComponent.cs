/*
 * Switches a ladder fire node between two visual states: normal power maps to "unwarp" and strong
 * power to "warp". The switch happens immediately and returns no action to wait on.
 */
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views.HammerLadder
{
    public class HammerLadderFireComponent : IHammerLadderFireComponent
    {
        public const string PowerTypeNormal = "unwarp";
        public const string PowerTypeStrong = "warp";

        private readonly IControlComponentHolder _node;

        public HammerLadderFireComponent(IControlComponentHolder node) => _node = node;

        public void SetPowerNormal() => _node.ToState(PowerTypeNormal);
        public void SetPowerStrong() => _node.ToState(PowerTypeStrong);
    }
}
