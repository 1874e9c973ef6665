/*
 * Plays a credits reward burst on the credits widget. A fixed pool of fly-credit views, built once
 * from the config, flies toward the widget one after another while a particles view plays on it.
 * The two halves run concurrently, and PlayAnimationAsync completes when both finish. Each view is
 * added for one flight and removed as re-attachable, so the same instances serve every play until
 * Dispose releases them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CollectRewards.CreditsAnimator
{
    public class ChefFlyCreditsAnimationComponent : IChefFlyCreditsAnimationComponent
    {
        private readonly UiControl[] _flyCreditViews;
        private readonly UiControl _particlesView;
        private readonly ChefFlyCreditsAnimationComponentConfig _config;

        public ChefFlyCreditsAnimationComponent(ChefFlyCreditsAnimationComponentConfig config,
            IUiFactory uiFactory)
        {
            _config = config;
            // FlyCreditsCount is read only here, so the pool size is fixed for the component's
            // lifetime. A count of zero makes the credits half complete at once with no collect
            // animation.
            _flyCreditViews = new UiControl[_config.FlyCreditsCount];
            for (int i = 0; i < _flyCreditViews.Length; i++)
            {
                _flyCreditViews[i] = uiFactory.Create<UiControl>(_config.FlyCreditViewPath);
            }

            _particlesView = uiFactory.Create<UiControl>(config.ParticlesViewPath);
        }

        public void Dispose()
        {
            _particlesView.Dispose();
            _flyCreditViews.DisposeAll();
        }

        public Task PlayAnimationAsync(ICreditsWidgetView widget,
            AbstractNode fromNode, CancellationToken token)
        {
            return Task.WhenAll(
                AnimateParticlesAsync(widget.Content, token),
                AnimateCreditsAsync(widget, fromNode, token)
            );
        }

        private Task AnimateCreditsAsync(ICreditsWidgetView widget,
            AbstractNode fromNode, CancellationToken token)
        {
            List<Task> allCreditsAnimationTasks = new List<Task>(_flyCreditViews.Length);
            for (int creditIndex = 0; creditIndex < _flyCreditViews.Length; creditIndex++)
            {
                UiControl creditView = _flyCreditViews[creditIndex];

                // Only the first credit, which has no delay, is chained through a Flow to the
                // widget's collect animation, so the widget reacts when the first credit lands
                // while later ones are still in flight.
                if (creditIndex == 0)
                {
                    allCreditsAnimationTasks.Add(
                        new Flow(token, "chef credits animation flow")
                            .WithTask(() => FlyRewardAnimationAsync(creditView, widget.Content, widget.Content, fromNode, 0, token))
                            .WithTask(widget.CollectAnimationAsync)
                            .Run());
                }
                else
                {
                    // Each later credit waits FlyDelay × index before starting, e.g. FlyDelay 100
                    // and three credits give waits of 0, 100 and 200.
                    allCreditsAnimationTasks.Add(
                        FlyRewardAnimationAsync(creditView, widget.Content, widget.Content, fromNode,
                            _config.FlyDelay * creditIndex, token));
                }
            }

            return Task.WhenAll(allCreditsAnimationTasks);
        }

        private async Task FlyRewardAnimationAsync(
            IContentView view,
            ContainerNode flyCanvas,
            AbstractNode toNode,
            AbstractNode fromNode,
            int delay,
            CancellationToken token)
        {
            IControlComponentHolder creditFly = view.Content.FindById<IControlComponentHolder>("credit_fly");
            // The state is set to empty before the wait, so a reused view does not show a previous
            // frame.
            creditFly.ToState("empty");

            IFramePulse framePulse = flyCanvas.GetFramePulse();
            await MonosyneTimer.WaitSafeAsync(delay, framePulse, token);

            // After a cancelled wait the view is never added, so there is nothing to remove and
            // the try is not entered.
            if (token.IsCancellationRequested)
            {
                return;
            }

            flyCanvas.AddChild(view);
            // The maximum draw order keeps the flying credit above the widget's other children.
            view.Content.DrawOrder = int.MaxValue;

            try
            {
                // The move lasts exactly as long as the fly state, so the motion and the state
                // animation finish together.
                float startMovementAnimationDuration = creditFly.FindStateDuration("fly");
                Task flyAction = creditFly.ToStateAsync("fly");

                Task moveAction = view.Content
                    .GetMoveAction(toNode, startMovementAnimationDuration, fromNode)
                    .StartActionAsync(framePulse, token);
                await Task.WhenAll(moveAction, flyAction);
            }
            finally
            {
                flyCanvas.RemoveChild(view, ComponentRemoveMode.ReAttachable);
            }
        }

        private async Task AnimateParticlesAsync(ContainerNode canvas, CancellationToken token)
        {
            // The particles play on the widget itself and are removed as re-attachable for reuse;
            // a cancel ends the wait early and they are still removed.
            canvas.AddChild(_particlesView);
            await _particlesView.Content.FindById<IControlComponentHolder>("credit_particles")
                .ToStateAsync("stars_anim", token);
            canvas.RemoveChild(_particlesView, ComponentRemoveMode.ReAttachable);
        }
    }

    /// <summary>
    /// FlyDelay is the per-credit step, in the units MonosyneTimer.WaitSafeAsync takes.
    /// FlyCreditsCount sets how many views the pool holds.
    /// </summary>
    public class ChefFlyCreditsAnimationComponentConfig
    {
        public string FlyCreditViewPath;
        public string ParticlesViewPath;
        public int FlyDelay;
        public int FlyCreditsCount;
    }
}
