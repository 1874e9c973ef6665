/*
 * A flying user-mask item whose look is picked by a mode index. Its flight duration is read from
 * the "idle" state of its state holder.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
	internal class HorseRacePreRoundUserParticipantMaskFlyItemView : ModFlyAnimView, IHorseRacePreRoundUserParticipantMaskFlyItemView
	{
		private readonly IControlComponentHolder _maskStates;

		public HorseRacePreRoundUserParticipantMaskFlyItemView(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			_maskStates = rootNode.FindById<IControlComponentHolder>("item_fly");
		}

		/// <summary>
		/// The duration is read from the layout's "idle" state each time, so changing that state's
		/// length changes this value.
		/// </summary>
		public float FlyItemDurationMs => _maskStates.FindStateDuration("idle");

		public void SetMode(int modeIndex)
		{
			// The key is built from the index, so 1 selects "mode1".
			_maskStates.ToState($"mode{modeIndex}");
		}
	}
}
