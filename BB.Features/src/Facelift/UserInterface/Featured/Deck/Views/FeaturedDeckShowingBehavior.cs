/*
 * Adds the featured-deck popup's own animated steps to the generic showing behaviour. The caller
 * supplies optional show and hide functions, such as the popup's dock state transitions. When a
 * function is given, it is wrapped in a PartBehavior and added to the builder before the base
 * class adds its fade parts. The constructor fixes which layers fade and the fade settings.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Facelift.UserInterface.Featured.Deck.Views
{
    public class FeaturedDeckShowingBehavior : GenericShowingBehavior
    {
        private const int PopupMoveInDuration = 500;
        private const int PopupMoveOutDuration = 500;

        /// <summary>
        /// Either function may be null. In that case no extra part is added and only the base fades
        /// run.
        /// </summary>
        private readonly Func<Task> _showingFunc;
        private readonly Func<Task> _hidingFunc;

        public FeaturedDeckShowingBehavior(Func<Task> showingFunc, Func<Task> hidingFunc)
        {
            _showingFunc = showingFunc;
            _hidingFunc = hidingFunc;
            ShowOptions = ShowingBehaviorOptions.OpenFadeFromUnderside | ShowingBehaviorOptions.OpenFadeToUpper;
            HideOptions = ShowingBehaviorOptions.CloseFadeFromUpper | ShowingBehaviorOptions.CloseFadeToUnderside;
            // Both fade settings are built with a 500 ms duration, one going from 0 to 0.8 and the
            // other back from 0.8 to 0.
            FadeInSettings = new FadeAnimationSettings(PopupMoveInDuration, 0, 0.8f);
            FadeOutSettings = new FadeAnimationSettings(PopupMoveInDuration, 0.8f, 0);
        }

        protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            if (_showingFunc != null)
            {
                // The empty actions around the awaited function mean this part does work only
                // through the returned Task.
                var partBehavior = new PartBehavior(view, () => { }, _showingFunc, () => { });
                builder.AddPart(partBehavior);
            }

            base.OnBuildShow(builder, view, child);
        }

        protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            if (_hidingFunc != null)
            {
                var partBehavior = new PartBehavior(view, () => { }, _hidingFunc, () => { });
                builder.AddPart(partBehavior);
            }

            base.OnBuildHide(builder, view, child);
        }
    }
}
