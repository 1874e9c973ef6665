/*
 * Drives the cook-collect-share panel of a dish. It builds the view component, shows the share
 * checkbox only when the feed post has content, and turns a continue click into analytics, an
 * optional feed-post share and the completion of a waitable task. SetupView must run before Setup
 * and Start, because both use the component it makes. Start and Stop pair the click subscription
 * with setting and clearing the component on the tutorial view informer.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal class ChefCookCollectSharePresenter : IChefCookCollectSharePresenter
    {
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly Func<AbstractNode, IChefCookCollectShareComponent> _componentFactory;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;
        private readonly IChefCookCollectShareTutorialViewInformer _viewInformer;

        private IChefCookCollectShareComponent _component;
        private FeedpostModel _feedpostModel;
        private ControllerBase _controller;
        private int _dishId;

        /// <summary>
        /// Completed once per continue click and then replaced, so each click releases only the
        /// callers waiting at that moment.
        /// </summary>
        private TaskCompletionSource<Unit> _collectClickedTcs = new TaskCompletionSource<Unit>();

        public ChefCookCollectSharePresenter(
            IFeedpostSharingCommand feedpostSharingCommand,
            Func<AbstractNode, IChefCookCollectShareComponent> componentFactory,
            IChefAnalytics chefAnalytics,
            ChefSession chefSession,
            IChefCookCollectShareTutorialViewInformer viewInformer)
        {
            _feedpostSharingCommand = feedpostSharingCommand;
            _componentFactory = componentFactory;
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
            _viewInformer = viewInformer;
        }

        /// <summary>
        /// Requires SetupView first. Resets the checkbox to unchecked and re-enables the collect
        /// button that a previous click disabled.
        /// </summary>
        public void Setup(ControllerBase controller, FeedpostModel feedpostModel, int dishId)
        {
            _controller = controller;
            _feedpostModel = feedpostModel;
            _dishId = dishId;

            _component.SetCheckBoxState(false);
            _component.SetCheckBoxVisibility(!feedpostModel.IsEmpty);
            _component.SetCollectButtonState(true);
        }

        public void SetupView(AbstractNode node)
        {
            _component = _componentFactory(node);
        }

        public void Start()
        {
            _component.ContinueButtonClicked += OnContinueButtonClicked;

            _viewInformer.CookCollectShareView = _component;
        }

        public void Stop()
        {
            _component.ContinueButtonClicked -= OnContinueButtonClicked;

            _viewInformer.CookCollectShareView = null;
        }

        /// <summary>
        /// Returns the task pending right now. After it completes a new one is put in place, so
        /// waiting for a later click needs a fresh call.
        /// </summary>
        public Task WaitForCollectAsync()
        {
            return _collectClickedTcs.Task;
        }

        private async void OnContinueButtonClicked(bool needToShare)
        {
            _chefAnalytics.SendChefFlowNotice(_chefSession.Id, ChefFlow.Cooking, ChefFlowAction.ButtonClicked, $"dishId: {_dishId}");
            // Disabling the button keeps a second click from starting another share while this one
            // runs.
            _component.SetCollectButtonState(false);

            try
            {
                if (needToShare)
                {
                    await _feedpostSharingCommand.ExecuteAsync(_controller, _feedpostModel);
                }
            }
            finally
            {
                // This runs in finally, so waiters are released even when sharing throws. The
                // completed source is then swapped for a new one for the next click.
                _collectClickedTcs.TrySetResult(Unit.Nothing);
                _collectClickedTcs = new TaskCompletionSource<Unit>();
            }
        }
    }
}
