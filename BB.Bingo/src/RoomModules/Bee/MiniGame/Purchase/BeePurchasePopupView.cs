/*
 * Purchase popup shell that ignores the back button and hosts the decorated purchase view inside
 * its "popup_ph" placeholder.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Content;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Purchase
{
    internal class BeePurchasePopupView : Popup<Unit>, IBeePurchasePopupView
    {
        private readonly ContainerNode _purchaseViewPlaceholder;

        public BeePurchasePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _purchaseViewPlaceholder = rootNode.FindById<ContainerNode>("popup_ph");
            
            IgnoreBackButton();
        }

        public void SetPurchaseView(IContentView view)
        {
            // Only attaches the view; BeePurchaseController still disposes it through its own
            // using block.
            _purchaseViewPlaceholder.AddChild(view);
        }
    }
}
