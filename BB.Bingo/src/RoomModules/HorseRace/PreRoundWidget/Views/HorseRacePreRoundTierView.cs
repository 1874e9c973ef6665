/*
 * Builds the user and bot participant components and the tier component over one root. It also
 * converts the user horse's position into the local space of this view's content.
 */
using BB.Assets;
using BB.Bingo.RoomModules.HorseRace.MiniGame.Views;

using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
	internal class HorseRacePreRoundTierView : UiControl, IHorseRacePreRoundTierView
	{
		public HorseRacePreRoundTierView(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			UserParticipantComponent = new HorseRaceParticipantComponent(_rootNode, "user");
			BotParticipantComponent = new HorseRaceParticipantComponent(_rootNode, "bot");

			TierComponent = new HorseRaceTierComponent(_rootNode);
		}

		public IHorseRaceTierComponent TierComponent { get; }
		public IHorseRaceParticipantComponent UserParticipantComponent { get; }
		public IHorseRaceParticipantComponent BotParticipantComponent { get; }

		public Vector2D GetUserParticipantTierPosition()
		{
			// HorsePosition is taken as local to the horse node's parent, so it goes to world
			// space first and then into Content's local space.
			var globalPosition = UserParticipantComponent.HorseNode.Parent.CalculateLocalToWorld(UserParticipantComponent.HorsePosition);
			return Content.CalculateWorldToLocal(globalPosition);
		}
	}
}
