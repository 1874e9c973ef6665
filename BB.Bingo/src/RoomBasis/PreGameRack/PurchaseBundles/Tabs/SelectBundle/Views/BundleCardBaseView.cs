/*
 * Base view for one bundle card. SetDataModel stores the bundle, sets the shadow-card ribbon and
 * the state of each card, and then replaces the chest content. Subclasses supply the holder nodes,
 * text setters, animations and the per-card hide actions. Chest changes are moved to the game
 * thread when called from another thread.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Features.City.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Common;
using Monosyne.Scene.Components.Attributes;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
	internal abstract class BundleCardBaseView : UiControl, IBundleView
	{
		private const string ShadowCardText = "Shadow Card";
		private const string ShadowCardsText = "Shadow Cards";
		private const string ShadowPuzzleText = "PUZZLE card";
		private const string ShadowPuzzlesText = "PUZZLE cards";

		/// <summary>
		/// Indexed by card position, so a subclass must fill at least CardAmount entries before
		/// SetDataModel runs.
		/// </summary>
		protected Action[] HideShadowCardActions;

		protected abstract ContainerNode ChestHolder { get; }
		protected abstract ContainerNode CardsHolder { get; }

		/// <summary>
		/// Scales the chest alpha in thirds from level 1, using integer division. Level 1 or lower
		/// gives 0, level 2 gives 255*1/3=85, level 3 gives 170, level 4 gives 255, and level 5
		/// gives 340, which is clamped to 255.
		/// </summary>
		protected byte ChestAlpha => (byte) Math.Min(byte.MaxValue, byte.MaxValue * Math.Max(DataModel.Level - 1, 0) / 3);

		protected abstract void SetAmountText(string text);
		protected abstract void SetRibbonText(string text);
		protected abstract void ChestUpgradeAnimation();
		protected abstract void CardsUpgradeAnimation();
		protected abstract void CardsDowngradeAnimation();
		protected abstract void ChestIdleState();

		public abstract ContainerNode CardOverlayHolder { get; }

		public BundleModel DataModel { get; private set; }

		public void SetDataModel(BundleModel bundleModel, IContentView chestView)
		{
			// Set first because the fill steps and ChestAlpha read DataModel.
			DataModel = bundleModel;
			FillShadowCards(DataModel);
			FillChest(chestView);
		}

		public void StartUpgradeAnimation()
		{
			CardsUpgradeAnimation();
			ChestUpgradeAnimation();
		}

		public void StartDowngradeAnimation()
		{
			CardsDowngradeAnimation();
		}

		public abstract Task StartPickAnimationAsync();
		public abstract void Reset();

		protected BundleCardBaseView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
			contentManager)
		{
		}
        
        protected override void OnDispose()
        {
	        // The chest children are disposed before the base teardown.
	        ChestHolder.RemoveAllChildren(ComponentRemoveMode.Dispose);
	        base.OnDispose();
        }

        private void FillShadowCards(BundleModel model)
		{
			if (!model.IsShadowCardsVisible)
			{
				HideAllShadowCards();
				return;
			}

			SetRibbonText(model.CollectionType == CollectionType.Puzzle
				? model.ShadowCardsCount.ToQuantity(ShadowPuzzleText, ShadowPuzzlesText)
				: model.ShadowCardsCount.ToQuantity(ShadowCardText, ShadowCardsText));
			SetAmountText(model.ShadowCardsCount.ToString());

			// The first ShadowCardsCount cards show shadow info and the rest are hidden. For
			// example, with CardAmount 4 and ShadowCardsCount 1, card 0 is shown and cards 1 to 3
			// are hidden.
			for (int i = 0; i < model.CardAmount; i++)
			{
				if (i < model.ShadowCardsCount)
				{
					DisplayShadowInfoOnCard(i, model.CollectionType);
				}
				else
				{
					HideShadowCardActions[i]();
				}
			}
		}

		private void DisplayShadowInfoOnCard(int cardIndex, CollectionType collectionType)
		{
			// Node ids follow the pattern ribbon_N and card_N, where N is the card index.
			CardsHolder.FindByIdAndVerify<IControlComponentHolder>($"ribbon_{cardIndex}").ToState("on");
			var cardType = collectionType == CollectionType.Puzzle ? "puzzle" : "shadowcard";
			CardsHolder.FindByIdAndVerify<IControlComponentHolder>($"card_{cardIndex}").ToState(cardType);
		}

		private void HideAllShadowCards()
		{
			foreach (Action hideAction in HideShadowCardActions)
			{
				hideAction();
			}
		}

		private void FillChest(IContentView chestView)
		{
			if (!Game.CheckAccess())
			{
				// Re-runs the whole method on the game thread and returns, so the clear, idle and
				// add steps only run with game-thread access.
				Game.Platform.GameThreadEnvironment.MarshalAsync(() => { FillChest(chestView); });
				return;
			}

			ChestHolder.RemoveAllChildren(ComponentRemoveMode.Dispose);
			ChestIdleState();
			AddChestSafety(chestView);
		}

		private void AddChestSafety(IContentView chestView)
		{
			if (Game.CheckAccess())
			{
				ChestHolder.AddChild(chestView);
				return;
			}

			Game.Platform.GameThreadEnvironment.MarshalAsync(() => { ChestHolder.AddChild(chestView); });
		}
	}
}
