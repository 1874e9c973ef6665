/*
 * Drives a paged rules tutorial. It creates the view in OnInitialize, tracks the current step, and
 * turns next and previous clicks into animated step changes. Close, back and "let's play" on the
 * last step end the controller with a result. OnInitialize creates _view, so it must run before
 * OnStart, which subscribes to the view's events; OnStop removes the same handlers. Derived
 * classes choose the rules page and what "let's play" does.
 */
using BB.Assets;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Layout.Common.Controllers.Results;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Layout.Tutorial.Views;

namespace BB.Features.Albums.Common.Layout.Tutorial.Controllers
{

    internal abstract class AlbumTutorialControllerBase : AlbumPageControllerBase
    {
        /// <summary>
        /// Steps are 1-based, matching the dot numbering the view uses.
        /// </summary>
        private const int FirstPage = 1;
        private readonly IUserAlbumAnalytics _albumAnalytics;
        private readonly AlbumSession _albumSession;
        private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
        private readonly IUiFactory _uiFactory;
        private IAlbumTutorialPageView _view;
        /// <summary>
        /// Ranges from FirstPage to _stepsCount, and both ends change which buttons the view shows.
        /// </summary>
        private int _currentPageStep;
        private int _stepsCount;

        protected AlbumTutorialControllerBase(IUserAlbumAnalytics albumAnalytics, AlbumSession albumSession, IAlbumResourcesPathResolver albumResourcesPathResolver,
            IUiFactory uiFactory)
        {
            _albumAnalytics = albumAnalytics;
            _albumSession = albumSession;
            _albumResourcesPathResolver = albumResourcesPathResolver;
            _uiFactory = uiFactory;
        }

        public override IAlbumPageView PageView => _view;

        protected override void OnInitialize()
        {
            _view = _uiFactory.Create<IAlbumTutorialPageView>(_albumResourcesPathResolver.GetPageContentPath(_albumSession.AlbumId, RulesPage), true);
            _currentPageStep = FirstPage;
            // The step count comes from the number of dots in the loaded content, not from config.
            _stepsCount = _view.GetStepsCount();
            SetVisualStateDependingOnCurrentStep();
        }

        protected override void OnStart()
        {
            _view.CloseClicked += ViewOnCloseClicked;
            _view.BackButtonClicked += ViewOnBackButtonClicked;
            _view.NextStepButtonClicked += ViewOnNextStepButtonClicked;
            _view.PreviousStepButtonClicked += ViewOnPreviousStepButtonClicked;
        }

        protected override void OnStop()
        {
            _view.CloseClicked -= ViewOnCloseClicked;
            _view.BackButtonClicked -= ViewOnBackButtonClicked;
            _view.NextStepButtonClicked -= ViewOnNextStepButtonClicked;
            _view.PreviousStepButtonClicked -= ViewOnPreviousStepButtonClicked;
        }

        protected override void OnDispose() => _view.Dispose();

        private void ViewOnCloseClicked() => Complete(CloseControllerResult.Default);

        protected abstract AlbumPage RulesPage { get; }

        protected abstract void HandleLetsPlayClicked();

        /// <summary>
        /// Post-decrement keeps the old step for the animation. For example, from step 3,
        /// previousPageStep is 3 and _currentPageStep becomes 2. No lower bound is checked here.
        /// The previous button is disabled at FirstPage by SetVisualStateDependingOnCurrentStep.
        /// </summary>
        private async void ViewOnPreviousStepButtonClicked()
        {
            var previousPageStep = _currentPageStep--;
            // Buttons are updated before the animation is awaited, so they match the new step at
            // once.
            SetVisualStateDependingOnCurrentStep();
            await _view.SetStepAsync(previousPageStep, _currentPageStep);
        }

        private async void ViewOnNextStepButtonClicked()
        {
            // On the last step, the next button acts as "let's play": it reports to analytics and
            // hands off to the derived class without changing the step.
            if (_currentPageStep == _stepsCount)
            {
                _albumAnalytics.ReportLetsStartClicked(RulesPage);
                HandleLetsPlayClicked();
            }
            else
            {
                var previousPageStep = _currentPageStep++;
                SetVisualStateDependingOnCurrentStep();
                await _view.SetStepAsync(previousPageStep, _currentPageStep);
            }
        }

        private void ViewOnBackButtonClicked()
        {
            _albumAnalytics.ReportBackClicked(RulesPage);
            Complete(GoToPreviousPageControllerResult.Default);
        }

        /// <summary>
        /// With a single step, both branches apply: previous is disabled and "let's play" is shown.
        /// </summary>
        private void SetVisualStateDependingOnCurrentStep()
        {
            if (_currentPageStep == FirstPage)
                _view.DisablePreviousStepButton();
            else _view.EnablePreviousStepButton();
            if (_currentPageStep == _stepsCount)
                _view.ShowLetsPlayButton();
            else _view.HideLetsPlayButton();
        }
    }
}
