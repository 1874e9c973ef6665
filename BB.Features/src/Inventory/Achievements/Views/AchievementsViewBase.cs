/*
 * List view for one achievement category. The constructor places a table node inside the
 * placeholder using the injected binding, sets row size from the placeholder's size, attaches the
 * scroll bar and re-raises row taps as Clicked with the tapped index.
 */
namespace BB.Features.Inventory.Achievements.Views
{
    using System;
    using BB.Features.Infra;
    using Monosyne.Content;
    using Monosyne.MVC;
    using Index = Monosyne.MVC.Index;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using Monosyne.Utils;

    public abstract class AchievementsViewBase : TableViewBase, IAchievementsView
    {
        private readonly IDataViewBinding _dataViewBinding;

        public event Action<Index> Clicked = index => { };

        protected AchievementsViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IDataViewBinding dataViewBinding) : base(rootNode, contentManager)
        {
            _dataViewBinding = dataViewBinding;
            // Called from the base constructor, so subclass overrides of AchievementsPlaceholder
            // and ScrollBar run before the subclass constructor body and must not rely on its
            // fields.
            AddTableNode();
        }

        protected abstract ContainerNode AchievementsPlaceholder { get; }
        protected abstract SpriteContentScrollBarNode ScrollBar { get; }
        public abstract void ShowCoomingSoon();
        public abstract void HideCoomingSoon();

        private void AddTableNode()
        {
            InitializeTableNode(
                AchievementsPlaceholder,
                _dataViewBinding,
                ResizeMode.Manual,
                ResizeMode.Manual,
                AchievementsPlaceholder.BoundingRect.Height / 6,
                AchievementsPlaceholder.BoundingRect.Width);

            TableNode.VerticalBar = ScrollBar;
            TableNode.IndexTouchUp += index =>
            {
                Clicked(index);
                // The binding is assigned again only after the Clicked subscribers have run.
                TableNode.Binding = _dataViewBinding;
            };
        }
    }
}
