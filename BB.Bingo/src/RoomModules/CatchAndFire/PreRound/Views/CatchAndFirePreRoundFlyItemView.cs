/*
 * Flying item view for a bundle mode; its item_fly state holder picks the mode's look and supplies
 * the flight duration.
 */
using BB.Bingo.Room.Common.Mods.ModViews;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
  internal class CatchAndFirePreRoundFlyItemView : ModFlyAnimView, ICatchAndFirePreRoundFlyItemView
  {
    private readonly IControlComponentHolder _itemStates;

    public CatchAndFirePreRoundFlyItemView(ContainerNode rootNode, IHierarchicContentManager contentManager)
      : base(rootNode, contentManager)
    {
      _itemStates = rootNode.FindById<IControlComponentHolder>("item_fly");
    }

    /// <summary>
    /// Taken from the length of the item_fly holder's idle state.
    /// </summary>
    public float FlyItemDurationMs => _itemStates.FindStateDuration("idle");

    public void SetMode(int modeIndex)
    {
      _itemStates.ToState($"mode_{modeIndex}");
    }
  }
}
