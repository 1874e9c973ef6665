/*
 * Lets a collected-ingredient view serve as a scroll-list item in the summary table. Prepare
 * splits the root node's layers into the separate scroll views and scales them along with the root
 * bounds. The shuffle preparation puts those layers back under the root and switches the
 * shuffle-mask effect, and the disposable it returns undoes all of that. The same view type is
 * then reused for the table layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BB.Features.Chef.External.CollectIngredients.Common;
using BB.MonosyneExt;
using BB.UI.ModelView;

using ContentSystem.Scenes;

using Core.Utils;


using Monosyne;
using Monosyne.Components;
using Monosyne.Graphics.Effects;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ChefIngredientCollectedTableItemView : ChefIngredientCollectedView,
                                                          IChefIngredientCollectedTableItemView, IScrollItem
    {
        private IDisposable _layersDisposable;
        private IReadOnlyList<AbstractNode> _views;

        public ChefIngredientCollectedTableItemView(ContainerNode rootNode,
                                                    Monosyne.Content.IHierarchicContentManager contentManager,
                                                    BB.Assets.Download.IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager, remoteResourceLoader)
        { }

        public IReadOnlyList<GameComponent> Views => _views;
        /// <summary>
        /// The size comes from the Content bounds, so it reflects the scaling done in Prepare.
        /// </summary>
        public Size ItemSize => Content.BoundingRect.Size();

        public void Prepare(Vector2D scale)
        {
            // Stores the extraction handle that later undoes it. OnDispose and PrepareToShuffle
            // dispose this handle, so Prepare must have run before either of them.
            _layersDisposable = _rootNode.ExtractLayersForScrollItem(out _views);

            foreach (var view in _views)
            {
                view.Scale(scale);
            }

            // The root bounds are scaled and cut down to whole numbers. For example, a width of
            // 100 at scale 0.75 becomes 75.
            _rootNode.BoundingRect.Width = (int)(_rootNode.BoundingRect.Width * scale.X);
            _rootNode.BoundingRect.Height = (int)(_rootNode.BoundingRect.Height * scale.Y);
        }

        public void SetData(ChefIngredientCollectedViewModel model, int tag = 0)
        {
            // The tag argument is ignored, and only the model is applied.
            Setup(model);
        }

        protected override void OnDispose()
        {
            _layersDisposable.Dispose();

            base.OnDispose();
        }

        protected override IDisposable PrepareToShuffle()
        {
            IDisposable baseDisposable = base.PrepareToShuffle();

            // Detaches each extracted layer except the root while keeping its on-screen position.
            // The returned handles put them back when disposed.
            var viewsDisposable = _views.Where(v => v != _rootNode)
                .Select(v => v.RemoveFromParentSavingPosition())
                .ToList();

            _layersDisposable.Dispose();

            // While shuffling, the root is the only view the scroll list sees.
            _views = new[] { _rootNode };

            RenderStatesNode ignoreMaskNode = _rootNode.FindByIdAndVerify<RenderStatesNode>("RS_shuffle_mask");
            Effect ignoreMaskNodeEffect = ignoreMaskNode.RenderStates.Effect;

            // With no effect set, the mask is 0, so the XOR below adds the mask interface bit. If
            // the bit is already present, the XOR removes it.
            var ignoreMaskNodeEffectMask = (uint)(ignoreMaskNode.RenderStates.Effect?.ImplementedInterfacesMask ?? 0);

            ignoreMaskNode.RenderStates.Effect = EffectFactory.CreateEffect(
                ignoreMaskNodeEffectMask ^ EffectRegistrator.DefaultEffectRegistrator.MaskInterface);

            // The restore puts back the original effect, extracts the layers again, reattaches the
            // detached views, and then disposes the base shuffle preparation.
            return new Disposable(
                () =>
                {
                    ignoreMaskNode.RenderStates.Effect = ignoreMaskNodeEffect;

                    _layersDisposable = _rootNode.ExtractLayersForScrollItem(out _views);
                    viewsDisposable.DisposeAll();
                    baseDisposable.Dispose();
                });
        }
    }
}
