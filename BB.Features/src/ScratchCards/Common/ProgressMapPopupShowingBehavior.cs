/*
 * Showing behavior for the scratch-cards progress map popup. It combines the base fade and part
 * animation with an extra part that calls the popup's own show or hide. The show build and the
 * hide build each add that part before running the base build steps.
 */
using BB.Features.ScratchCards.Views;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Scene.V3;

namespace BB.Features.ScratchCards.Common
{
    internal class ProgressMapPopupShowingBehavior : GenericShowingBehavior
    {
             /// <summary>
             /// The popup whose ShowAsync and HideAsync provide the added part's animations.
             /// </summary>
             private readonly IScratchCardsProgressMapPopup _popup;
             
             public ProgressMapPopupShowingBehavior(IScratchCardsProgressMapPopup popup)
             {
                 _popup        = popup;
                 // This option lets the added part animate alongside the fade in and fade out.
                 ShowOptions   = ShowingBehaviorOptions.PartAnimationAndFadeInOut;
                 // The fade starts from zero.
                 FadeSettings  = new FadeSettings(fadeInitialCoefficient: 0f);
             }

             protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, BB.Assets.IContentView child)
             {
                 // The popup's ShowAsync is the part's animation.
                 builder.AddPart(new PartBehavior(
                         canvas : view, 
                         add : () => { }, 
                         animateFunc : () => _popup.ShowAsync(), 
                         dispose : () => { }));
                 base.OnBuildShow(builder, view, child);
             }
             
             protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, BB.Assets.IContentView child)
             {
                 // Mirrors the show build with HideAsync as the animation. The part's add and
                 // dispose actions do nothing, and the base hide steps are added after it.
                 builder.AddPart(new PartBehavior(
                     canvas : view, 
                     add : () => { }, 
                     animateFunc : () => _popup.HideAsync(), 
                     dispose : () => { }));
                 base.OnBuildHide(builder, view, child);
             }
    }

}
