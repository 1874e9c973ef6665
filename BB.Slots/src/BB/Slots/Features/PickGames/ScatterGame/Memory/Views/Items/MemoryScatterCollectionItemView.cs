/*
 * Numeric memory item view that, once the win type is set, builds a reward view through an
 * injected factory function and places it in the "prize_placeholder" container, then tears it down
 * on dispose. WithCollectionCreateFunc must be called before SetWinType, since SetWinType invokes
 * the stored function with no null check.
 */
using System;
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Models;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Items
{
    internal class MemoryScatterCollectionItemView : MemoryScatterNumericItemView
    {
        private readonly ContainerNode _collectionPlaceholder;
        private IContentView _collectionItem;
        private Func<int, Monosyne.Size, IContentView> _collectionCreateFunc;
        
        public MemoryScatterCollectionItemView(IPickButtonView button) : base(button)
        {
            _collectionPlaceholder = button.Button.FindById<ContainerNode>("prize_placeholder");
        }

        public IMemoryScatterItemView WithCollectionCreateFunc(Func<int, Monosyne.Size, IContentView> collectionCreateFunc)
        {
            _collectionCreateFunc = collectionCreateFunc;
            return this;
        }

        protected override void SetWinType(MemoryPickItemModel model)
        {
            base.SetWinType(model);
            // The factory receives the reward id and the placeholder's size, so the created view
            // is sized to the slot it fills.
            _collectionItem = _collectionCreateFunc.Invoke(model.RewardModel.Id, _collectionPlaceholder.BoundingRect.Size());
            _collectionPlaceholder.AddChild(_collectionItem);
        }

        public override void Dispose()
        {
            // This only acts if SetWinType has run. The child is detached and its ownership
            // released before it is disposed, and the field is cleared so that a second Dispose
            // skips this block.
            if (_collectionItem != null)
            {
                _collectionPlaceholder.RemoveChild(_collectionItem.Content);
                _collectionPlaceholder.RemoveOwnership(_collectionItem);
                _collectionItem.Dispose();
                _collectionItem = null;
            }

            base.Dispose();
        }
    }
}
