/*
 * Turns a behavior description into a running effect. ShowAsync and HideAsync each get a fresh
 * builder from the injected factory and enable builder steps from the behavior's option flags.
 * Each then lets the behavior add its own configuration, and builds, adds and animates the result.
 * The show result goes back to the caller, who keeps the content shown until disposing it. The
 * hide result is disposed as soon as its animation ends.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.UI.ShowingBehavior
{
    public sealed class ShowingBehaviorManager : IShowingBehaviorManager
    {
        private readonly Func<ContainerNode, IContentView, ShowingBehaviorBuilder> _showingBehaviorBuilderFactory;

        public ShowingBehaviorManager(Func<ContainerNode, IContentView, ShowingBehaviorBuilder> showingBehaviorBuilderFactory)
        {
            _showingBehaviorBuilderFactory = showingBehaviorBuilderFactory;
        }

        public async Task<IDisposable> ShowAsync(IShowingBehavior showingBehavior, ContainerNode view, IContentView child, CancellationToken cancellationToken)
        {
            var behaviorBuilder = _showingBehaviorBuilderFactory(view, child);

            // Fade and FadeIn are exclusive here: when both flags are set, only Fade is applied.
            if ((showingBehavior.ShowOptions & ShowingBehaviorOptions.Fade) == ShowingBehaviorOptions.Fade)
            {
                behaviorBuilder.Fade(showingBehavior.FadeSettings);
            }
            else if ((showingBehavior.ShowOptions & ShowingBehaviorOptions.FadeIn) == ShowingBehaviorOptions.FadeIn)
            {
                behaviorBuilder.FadeIn(showingBehavior.FadeInSettings);
            }

            if ((showingBehavior.ShowOptions & ShowingBehaviorOptions.Scalable) == ShowingBehaviorOptions.Scalable)
            {
                behaviorBuilder.Scalable(showingBehavior.ScalableSettings);
            }

            if ((showingBehavior.ShowOptions & ShowingBehaviorOptions.ScaleIn) == ShowingBehaviorOptions.ScaleIn)
            {
                behaviorBuilder.ScaleIn(showingBehavior.ScaleInSettings);
            }

            if ((showingBehavior.ShowOptions & ShowingBehaviorOptions.MoveIn) == ShowingBehaviorOptions.MoveIn)
            {
                behaviorBuilder.MoveIn(showingBehavior.MoveInSettings);
            }

            if ((showingBehavior.ShowOptions & ShowingBehaviorOptions.CancelOnTapOutside) ==
                ShowingBehaviorOptions.CancelOnTapOutside)
            {
                behaviorBuilder.CancelOnTapOutside(showingBehavior.CancelOnTapOutsideSettings);
            }

            // Whether snapshot mode really turns on is still decided inside the builder, by the
            // snapshot manager's enabled state.
            if ((showingBehavior.ShowOptions & ShowingBehaviorOptions.Snapshot) == ShowingBehaviorOptions.Snapshot)
            {
                behaviorBuilder.Snapshot(showingBehavior.SnapshotSettings);
            }

            if ((showingBehavior.ShowOptions & ShowingBehaviorOptions.Fullscreen) == ShowingBehaviorOptions.Fullscreen)
            {
                behaviorBuilder.Fullscreen();
            }

            // Called after the flag-driven setup and before Build, so the behavior can overwrite
            // settings by calling builder methods again or append parts with AddPart.
            showingBehavior.ConfigureShow(behaviorBuilder, view, child);
            var behavior = behaviorBuilder.Build();

            behavior.Add();
            // Cancellation goes through WithFastCancellationSafe; the behavior is returned only
            // when this await completes without throwing.
            await behavior.AnimateAsync().WithFastCancellationSafe(cancellationToken);

            return behavior;
        }

        public async Task HideAsync(IShowingBehavior showingBehavior, ContainerNode view, IContentView child, CancellationToken cancellationToken)
        {
            var behaviourBuilder = _showingBehaviorBuilderFactory(view, child);

            // Fade wins over FadeOut, as in ShowAsync.
            if ((showingBehavior.HideOptions & ShowingBehaviorOptions.Fade) == ShowingBehaviorOptions.Fade)
            {
                behaviourBuilder.Fade(showingBehavior.FadeSettings);
            }
            else if ((showingBehavior.HideOptions & ShowingBehaviorOptions.FadeOut) == ShowingBehaviorOptions.FadeOut)
            {
                behaviourBuilder.FadeOut(showingBehavior.FadeOutSettings);
            }

            // Scalable is read from ShowOptions, not HideOptions, so the hide chain gets a
            // scalable wrapper exactly when the show chain did.
            if ((showingBehavior.ShowOptions & ShowingBehaviorOptions.Scalable) == ShowingBehaviorOptions.Scalable)
            {
                behaviourBuilder.Scalable(showingBehavior.ScalableSettings);
            }

            if ((showingBehavior.HideOptions & ShowingBehaviorOptions.ScaleOut) == ShowingBehaviorOptions.ScaleOut)
            {
                behaviourBuilder.ScaleOut(showingBehavior.ScaleOutSettings);
            }

            if ((showingBehavior.HideOptions & ShowingBehaviorOptions.MoveOut) == ShowingBehaviorOptions.MoveOut)
            {
                behaviourBuilder.MoveOut(showingBehavior.MoveOutSettings);
            }

            showingBehavior.ConfigureHide(behaviourBuilder, view, child);
            // The using block disposes the hide behavior when the await ends, whether it completes
            // or throws, which removes and disposes every hide part.
            using (var behavior = behaviourBuilder.Build())
            {
                behavior.Add();
                await behavior.AnimateAsync().WithFastCancellationSafe(cancellationToken);
            }
        }
    }
}
