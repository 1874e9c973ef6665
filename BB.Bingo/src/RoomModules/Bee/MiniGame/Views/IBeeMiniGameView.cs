using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.RoomModules.Bee.ScrollableMap;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
	/// <summary>
	/// Bee mini game view interface.
	/// </summary>
	internal interface IBeeMiniGameView : IBingoMiniGameView, IContentViewWithResult<Monosyne.Unit>, IDisposableOwner, ICancallable
	{
		/// <summary>
		/// Sets regular milestone view.
		/// </summary>
		/// <param name="view"></param>
		void SetRegularMilestoneView(IBeeMilestoneView view);

		/// <summary>
		/// Sets lives replenishment view.
		/// </summary>
		/// <param name="view"></param>
		void SetLivesReplenishmentView(IContentView view);

		/// <summary>
		/// Sets final milestone view.
		/// </summary>
		/// <param name="view"></param>
		void SetFinalMilestoneView(IBeeFinalMilestoneView view);

		/// <summary>
		/// Additional milestone placeholder.
		/// </summary>
		ContainerNode AdditionalMilestonePlaceholder { get; }

		/// <summary>
		/// Character component.
		/// </summary>
		IBeeCharacterComponent CharacterComponent { get; }

		/// <summary>
		/// Lives counter component.
		/// </summary>
		IBeeLivesCounterComponent LivesCounterComponent { get; }

		/// <summary>
		/// Charge bar component.
		/// </summary>
		IBeeChargeBarComponent ChargeBarComponent { get; }

		/// <summary>
		/// Info widget component.
		/// </summary>
		IBeeInfoWidgetComponent InfoWidgetComponent { get; }

		/// <summary>
		/// Map component.
		/// </summary>
		IBeeScrollableMapComponent MapComponent { get; }

		/// <summary>
		/// Regular milestone view.
		/// </summary>
		IBeeMilestoneView RegularMilestoneView { get; }

		/// <summary>
		/// Final milestone view.
		/// </summary>
		IBeeFinalMilestoneView FinalMilestoneView { get; }

		/// <summary>
		/// Additional milestone reward component.
		/// </summary>
		IBeeAdditionalMilestoneRewardComponent AdditionalMilestoneRewardComponent { get; }
	}
}
