/*
 * Describes the puzzle rack view: a disposable content view with collection-pass indication. It
 * raises one click event, exposes a rewards component and three ContainerNode placeholders for
 * puzzle, slider and counter content, and can be shown or hidden.
 */
using System;
using BB.Assets;
using BB.Features.CollectionPass.Indication.Views;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Puzzles.Views
{
	internal interface IPuzzleRackView : IContentView, IDisposableOwner, IDisposable, ICollectionPassIndicationView
	{
		event Action ButtonClicked;
		
		IRewardsComponent RewardsComponent { get; }
		ContainerNode PuzzlePlaceholder { get; }
		ContainerNode SliderPlaceholder { get; }
		ContainerNode CounterPlaceholder { get; }
		
		void Show();
		void Hide();
	}
}
