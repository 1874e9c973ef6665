/*
 * Table cell view for one map section that switches its state holder between a start look and a
 * regular look. The constructor finds the holder with id "page" in its root node. SetData picks
 * "start" when the model's IsStart is set and "regular" otherwise, and ignores the tag argument.
 */
using BB.Assets;
using BB.Bingo.RoomModules.Bee.ScrollableMap.Models;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Collections.Generic;

#nullable enable

namespace BB.Bingo.RoomModules.Bee.ScrollableMap.Views
{
    internal class BeeScrollableMapSectionView : UiControl, IBeeScrollableMapSectionView
    {
        private readonly IControlComponentHolder _states;

        public IReadOnlyList<GameComponent> Views { get; }

        /// <summary>
        /// Read from the content's current bounds rather than stored.
        /// </summary>
        public Size ItemSize => Content.BoundingRect.Size();

        public BeeScrollableMapSectionView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            Views = new[] {rootNode};
            _states = rootNode.FindById<IControlComponentHolder>("page");
        }

        public void SetData(BeeScrollableMapSectionViewModel model, int tag = 0)
        {
            var state = model.IsStart ? "start" : "regular";
            StateUtils.ToState(_states, state);
        }
    }
}
