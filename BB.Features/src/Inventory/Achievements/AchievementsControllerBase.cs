/*
 * Shows the achievement table for one category. Initialization creates the view and a table model
 * for the category. Start binds the model to the view, picks the coming-soon state from the row
 * count, subscribes to clicks and attaches the view to the canvas; stop undoes the attach and the
 * subscription. Clicks reach the table model only when it also implements the click handler
 * interface. Initialization has to run before start, because start uses both fields.
 */
namespace BB.Features.Inventory.Achievements
{
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.Inventory.Achievements.Models;
    using BB.Features.Inventory.Achievements.Views;
    using Monosyne.MVC;

    public abstract class AchievementsControllerBase<TView> : ControllerBase where TView : IAchievementsView
    {
        private readonly IUiFactory _uiFactory;
        private readonly IAchievementsTableModelFactory _achievementsTableModelFactory;
        private readonly AchievementCategory _category;

        protected TView View;
        protected AbstractTableModel TableModel;

        protected AchievementsControllerBase(IUiFactory uiFactory, IAchievementsTableModelFactory achievementsTableModelFactory, AchievementCategory category)
        {
            _uiFactory = uiFactory;
            _achievementsTableModelFactory = achievementsTableModelFactory;
            _category = category;
        }

        protected override void OnInitialize()
        {
            View = _uiFactory.Create<TView>(true);
            TableModel = _achievementsTableModelFactory.Create(_category);
        }

        protected override void OnStart()
        {
            View.TableModel = TableModel;

            // A category with zero rows shows the coming-soon placeholder instead of an empty
            // table.
            if (TableModel.RowsCount > 0)
            {
                View.HideCoomingSoon();
            }
            else
            {
                View.ShowCoomingSoon();
            }

            View.Clicked += OnClicked;
            Canvas.AddChild(View);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(View);
            View.Clicked -= OnClicked;
        }

        protected override void OnDispose()
        {
            View.Dispose();
        }

        private void OnClicked(Index index)
        {
            // When the table model has no click handling, the null-conditional call ignores the
            // click.
            var handler = TableModel as IAchievementClickHandler;
            handler?.Handle(index);
        }
    }
}
