/*
 * Catalogues the teleport scene nodes by size and direction so a teleport of a given height can be
 * drawn. At construction it collects the "teleport_up{0}" nodes as forward and the
 * "teleport_down{0}" nodes as backwards, each group sorted by height. A lookup returns the
 * shortest scene of the wanted type whose height is at least the required one, and the scale
 * method divides the required height by that scene's height.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Dice.SnakesAndLadders.Views.Teleports
{
    internal class TeleportMapView : UiControl, ITeleportMapView
    {
        /// <summary>
        /// Entries are (size, node id, type); forward entries come first, then backwards, and each
        /// group is in ascending height order.
        /// </summary>
        private readonly IList<(Vector2D,string,TeleportType)> _items = new List<(Vector2D, string, TeleportType)>();

        public TeleportMapView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            FindItems("teleport_up{0}", TeleportType.Forward);
            FindItems("teleport_down{0}", TeleportType.Backwards);
        }

        #region ITeleportMapView

        /// <summary>
        /// Because each type's entries ascend by height, the first match is the shortest that fits;
        /// with heights 100 and 200 and a required height of 150, the 200 scene is picked. With no
        /// match, FirstOrDefault yields a default tuple whose id is null, so the method returns
        /// false.
        /// </summary>
        public bool TryFindSuitableTeleportView(float requiredHeight, TeleportType type, out string teleportViewScene)
        {
            var suitableTeleport = _items
                .Where(i => i.Item3 == type)
                .FirstOrDefault(i => i.Item1.Y >= requiredHeight);
            
            teleportViewScene = suitableTeleport.Item2;
            return !string.IsNullOrEmpty(teleportViewScene);
        }

        public float CalculateSceneScale(float requiredHeight, string scene)
        {
            // First throws InvalidOperationException if no entry has this scene id.
            var item = _items.First(i => i.Item2 == scene);
            // Example: a required height of 150 on a 200-high scene gives a scale of 0.75.
            return requiredHeight / item.Item1.Y;
        }

        #endregion //ITeleportMapView
        
        private void FindItems(string idPattern, TeleportType teleportType)
        {
            var sizesScenes = new List<(Vector2D sceneSizes, string scenePath, TeleportType type)>();
            foreach (var node in _rootNode.FindByIndexFormat<AbstractNode>(idPattern))
            {
                // The size comes from the node's bounding rectangle.
                var size = new Vector2D(node.BoundingRect.Width, node.BoundingRect.Height);
                
                sizesScenes.Add((size, node.Id, teleportType));
            }

            // Sorting within each call keeps ascending height order per type, which the lookup
            // depends on.
            foreach (var sizesScene in sizesScenes.OrderBy(i => i.Item1.Y))
            {
                _items.Add(sizesScene);
            }
        }
    }
}
