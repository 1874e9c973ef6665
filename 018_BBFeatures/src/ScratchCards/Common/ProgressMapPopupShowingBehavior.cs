using BB.Features.ScratchCards.Views;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Scene.V3;

namespace BB.Features.ScratchCards.Common
{
    /// <summary>
    /// Ties the progress map popup's own show and hide animations into the generic showing
    /// sequence.
    /// </summary>
    internal class ProgressMapPopupShowingBehavior : GenericShowingBehavior
    {
             private readonly IScratchCardsProgressMapPopup _popup;
             
             public ProgressMapPopupShowingBehavior(IScratchCardsProgressMapPopup popup)
             {
                 _popup        = popup;
                 ShowOptions   = ShowingBehaviorOptions.PartAnimationAndFadeInOut;
                 // A zero pre-close threshold keeps the fade-out from starting before the popup's
                 // parts have finished hiding.
                 FadeSettings  = new FadeSettings(preCloseThreshold: 0f);
             }

             protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, BB.Assets.IContentView child)
             {
                 // The popup's ShowAsync is attached to the part's onHide callback, not onShow.
                 // Both callbacks are kept as shown.
                 builder.AddPart(new PartBehavior(
                         view   : view, 
                         onShow : () => { }, 
                         onHide : () => _popup.ShowAsync(), 
                         onEnd  : () => { }));
                 // The popup part is added before the base parts, so it comes first in the
                 // builder.
                 base.OnBuildShow(builder, view, child);
             }
             
             protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, BB.Assets.IContentView child)
             {
                 builder.AddPart(new PartBehavior(
                     view   : view, 
                     onShow : () => { }, 
                     onHide : () => _popup.HideAsync(), 
                     onEnd  : () => { }));
                 base.OnBuildHide(builder, view, child);
             }
    }

}
