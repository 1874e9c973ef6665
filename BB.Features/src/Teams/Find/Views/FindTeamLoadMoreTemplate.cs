/*
 * Row view for the load-more entry of the team table. It exposes its root's extracted scroll
 * layers as views and forwards its button clicks to the observer.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Teams.Find.Models;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System;
using Monosyne.MVC;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Teams.Find.Views
{
    internal class FindTeamLoadMoreTemplate : UiControl, IFindTeamLoadMoreTemplate
    {
        private readonly IDisposable _layersDisposable;
        private readonly IReadOnlyList<AbstractNode> _layers;
        private IFindTeamPopupObserver _observer;

        public FindTeamLoadMoreTemplate(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The returned disposable is kept so OnDispose can release the extracted layers before
            // the base control is disposed.
            _layersDisposable = rootNode.ExtractLayersForScrollItem(out _layers);

            AbstractButtonNode button = _rootNode.FindByIdAndVerify<AbstractButtonNode>("load_more_btn");
            // The observer is read when the click happens, so SetObserver must run before the
            // first click.
            button.Clicked += () => _observer.OnLoadMoreClicked();
        }

        public IReadOnlyList<GameComponent> Views => _layers;

        public Size ItemSize => _rootNode.BoundingRect.Size();

        /// <summary>
        /// There is nothing to bind, since the load-more model carries no data.
        /// </summary>
        public void SetData(FindTeamLoadMoreTemplateModel model, int tag = 0)
        {
        }

        public void SetObserver(IFindTeamPopupObserver observer)
        {
            _observer = observer;
        }

        protected override void OnDispose()
        {
            _layersDisposable.Dispose();
            base.OnDispose();
        }
    }
}
