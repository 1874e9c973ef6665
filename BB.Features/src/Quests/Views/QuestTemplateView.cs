/*
 * Table cell that hosts one quest description view inside a container node sized to the given
 * rectangle. The SetData overload that carries a view removes the previous description view,
 * detaches the new one from any former parent, and scales it to fit the cell. It also forwards the
 * view's play-now click to the cell's view model. Dispose removes the current description view
 * before it disposes the container.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Infra;
using BB.Features.Quests.Common;
using Monosyne;
using Monosyne.Components;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.Quests.Views
{
    public class QuestTemplateView : IQuestTemplateView
    {
        private readonly IReadOnlyList<GameComponent> _views;

        private IQuestDescriptionView _questDescriptionView;
        private QuestViewModel _viewModel;

        public QuestTemplateView(Game game, Rectangle boundingRect)
        {
            Content = new ContainerNode(game);
            Content.BoundingRect = boundingRect;
            _views = new[] { Content };
        }

        public ContainerNode Content { get; }
        public IReadOnlyList<GameComponent> Views => _views;
        public Size ItemSize => Content.BoundingRect.Size();

        public T AddOwnership<T>(T obj) where T : IDisposable
        {
            return Content.AddOwnership(obj);
        }

        public T RemoveOwnership<T>(T obj) where T : IDisposable
        {
            return Content.RemoveOwnership(obj);
        }

        public void Dispose()
        {
            RemoveQuestView(_questDescriptionView);
            //we need call children parent remove, children imagaes cant be released when we fire parent release
            Content.Dispose();
        }

        /// <summary>
        /// This overload only stores the view model and leaves the current description view in
        /// place.
        /// </summary>
        public void SetData(ItemData<QuestViewModel> model, int tag = 0)
        {
            _viewModel = model.ViewModel;
        }

        public void SetData(ItemViewData<QuestViewModel, IQuestDescriptionView> model, int tag = 0)
        {
            _viewModel = model.ViewModel;
            RemoveQuestView(_questDescriptionView);

            // A node can have only one parent, so the view is detached from any current one before
            // being added here.
            if (model.View.HasParent())
                model.View.RemoveFromParent(ComponentRemoveMode.Normal);

            AddQuestView(model.View);
        }

        private void AddQuestView(IQuestDescriptionView view)
        {
            view.PlayNowButtonClicked += OnPlayNowButtonClicked;
            // Scaled to fit the container in both directions, with its left-time text refreshed as
            // it is attached.
            view.Scale(Content, StretchMode.Fit, StretchDirection.Both);
            view.UpdateLeftTime();
            _questDescriptionView = view;
            Content.AddChild(view);
        }

        /// <summary>
        /// Unsubscribing before removal keeps a view that moves elsewhere from forwarding clicks to
        /// this cell's view model.
        /// </summary>
        private void RemoveQuestView(IQuestDescriptionView view)
        {
            if (view != null)
                view.PlayNowButtonClicked -= OnPlayNowButtonClicked;

            Content.RemoveChild(view);
        }

        /// <summary>
        /// The quest model passed by the event is ignored, and the click goes to the view model
        /// stored by SetData.
        /// </summary>
        private void OnPlayNowButtonClicked(Models.QuestModel model)
        {
            _viewModel.DoClick();
        }
    }
}
