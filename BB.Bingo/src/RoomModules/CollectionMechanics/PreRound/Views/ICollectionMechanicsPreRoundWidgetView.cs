/*
 * Describes the pre-round widget: a disposable content view with collection-pass indication. It
 * raises a click event and shows a current item count against a maximum count.
 */
using System;
using BB.Assets;
using BB.Features.CollectionPass.Indication.Views;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CollectionMechanics.PreRound.Views
{
	internal interface ICollectionMechanicsPreRoundWidgetView : IContentView, IDisposableOwner, IDisposable, ICollectionPassIndicationView
	{
		event Action Clicked;
		
		void SetCollectionItemsCount(int currentCount, int maxCount);
	}
}
