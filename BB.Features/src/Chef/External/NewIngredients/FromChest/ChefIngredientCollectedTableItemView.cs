/*
 * Adapts a collected-ingredient view into an item of a scrolling table. Prepare extracts the
 * node's layers for the scroll container and scales them along with the root bounds, SetData
 * forwards the model to Setup, and Views and ItemSize expose the results. _layersDisposable owns
 * that extraction and is released on dispose. For shuffling, the extracted layers are folded back
 * into the root and the mask bit of one render-state node's effect is flipped. The returned
 * disposable reverses all of this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets.Download;
using BB.Features.Chef.External.NewIngredients.Common;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.NewIngredients.FromChest
{
    internal class ChefIngredientCollectedTableItemView : ChefIngredientCollectedView, IChefIngredientCollectedTableItemView
    {
        private IDisposable _layersDisposable;
        private IReadOnlyList<AbstractNode> _views;
        
        public ChefIngredientCollectedTableItemView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader) : base(rootNode, contentManager, remoteResourceLoader) { }
        
        public IReadOnlyList<GameComponent> Views => _views;
        public Monosyne.Size ItemSize => Content.BoundingRect.Size();

        public void Prepare(Vector2D scale)
        {
            // Prepare must run before OnDispose or PrepareToShuffle, because both dispose
            // _layersDisposable.
            _layersDisposable = _rootNode.ExtractLayersForScrollItem(out _views);
            foreach (var view in _views) view.Scale(scale);

            // The scaled bounds are truncated by the int cast. For example, a width of 101 at
            // scale 0.5 becomes 50.
            _rootNode.BoundingRect.Width = (int)(_rootNode.BoundingRect.Width * scale.X);
            _rootNode.BoundingRect.Height = (int)(_rootNode.BoundingRect.Height * scale.Y);
        }
        /// <summary>
        /// The tag argument is ignored.
        /// </summary>
        public void SetData(ChefIngredientCollectedViewModel model, int tag = 0)
        {
            Setup(model);
        }

        protected override void OnDispose()
        {
            _layersDisposable.Dispose();
            base.OnDispose();
        }

        protected override IDisposable PrepareToShuffle()
        {
            var baseDisposable = base.PrepareToShuffle();
            
            // Each extracted view other than the root is detached while keeping its position.
            // ToList runs the detaching immediately and keeps the undo disposables for the restore
            // step.
            var viewsDisposable = _views.Where(v => v != _rootNode).Select(v => v.RemoveFromParentSavingPosition()).ToList();
            _layersDisposable.Dispose();
            
            _views = new[] {_rootNode};
            
            var ignoreMaskNode = _rootNode.FindByIdAndVerify<RenderStatesNode>("RS_shuffle_mask");
            var ignoreMaskNodeEffect = ignoreMaskNode.RenderStates.Effect;
            // When no effect is set, the current flags count as 0.
            var curEffectFlag = (uint?)ignoreMaskNode.RenderStates.Effect?.ImplementedInterfacesMask ?? 0;
            // XOR flips only the mask interface bit: it removes masking if the current effect has
            // it and adds masking if it does not. The original effect is kept so it can be
            // restored.
            ignoreMaskNode.RenderStates.Effect = Game.RenderSupport.EffectFactory.CreateEffect(curEffectFlag ^ Monosyne.Graphics.Effects.EffectRegistrator.DefaultEffectRegistrator.MaskInterface);
            
            return new Disposable(() =>
            {
                // Restore runs in a fixed order: the effect first, then a fresh layer extraction,
                // then the detached views, then the base disposable.
                ignoreMaskNode.RenderStates.Effect = ignoreMaskNodeEffect;
                _layersDisposable = _rootNode.ExtractLayersForScrollItem(out _views);
                
                viewsDisposable.DisposeAll();
                baseDisposable.Dispose();
            });
        }
    }
}
