/*
 * Hosts the four achievement category tabs. It gives the category tab configurations to the
 * multi-tab base, then on initialization creates the view and activates the Bingo tab. Each tab
 * button event maps to an async activation of its category. Start subscribes the four button
 * events, attaches the view and resets the claim button and the count; stop detaches the view and
 * unsubscribes the same four handlers.
 */
namespace BB.Features.Inventory.Achievements
{
    using BB.Assets;
    using BB.Controllers.MultiTab;
    using BB.Features.Inventory.Achievements.Models;
    using BB.Features.Inventory.Achievements.Views;

    public abstract class AchievementsTabControllerBase<TView> : MultiTabControllerWithResultBase<AchievementCategory> 
        where TView : IAchievementsTabView
    {
        private readonly IUiFactory _uiFactory;
        protected TView View;

        protected AchievementsTabControllerBase(IUiFactory uiFactory)
            : base(new AchievementTabConfigurationsProvider())
        {
            _uiFactory = uiFactory;
        }

        protected override void OnInitialize()
        {
            View = _uiFactory.Create<TView>(true);
            ActivateInitialTab(AchievementCategory.Bingo);
        }

        protected override void OnStart()
        {
            View.BingoClicked += OnBingoClicked;
            View.SlotsClicked += OnSlotsClicked;
            View.GameplayClicked += OnGameplayCllicked;
            View.SpecialtyClicked += OnSpecialtyClicked;

            Canvas.AddChild(View);

            // Set after the view is attached, on every start, so the claim button starts hidden
            // and the count starts at 0 each time the tabs are shown.
            View.ClaimButtonVisible = false;
            View.AchievementsCountValue = 0;
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(View);

            View.BingoClicked -= OnBingoClicked;
            View.SlotsClicked -= OnSlotsClicked;
            View.GameplayClicked -= OnGameplayCllicked;
            View.SpecialtyClicked -= OnSpecialtyClicked;
        }

        protected override void OnDisposeInternal()
        {
            View.Dispose();
        }

        /// <summary>
        /// This is async void because it is an event handler, so the view cannot await the tab
        /// switch or observe its exceptions.
        /// </summary>
        private async void OnBingoClicked()
        {
            await ActivateTabAsync(AchievementCategory.Bingo);
        }

        private async void OnSlotsClicked()
        {
            await ActivateTabAsync(AchievementCategory.Slots);
        }

        private async void OnGameplayCllicked()
        {
            await ActivateTabAsync(AchievementCategory.Gameplay);
        }

        private async void OnSpecialtyClicked()
        {
            await ActivateTabAsync(AchievementCategory.Specialty);
        }
    }
}
