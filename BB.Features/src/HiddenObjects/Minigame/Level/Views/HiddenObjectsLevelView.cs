/*
 * Holds the level's clickable item components keyed by id, built from nodes prefixed "item_", and
 * re-raises each item's Clicked as ItemClicked with that component. Controls are switched by
 * setting BlockEvents on the content root, which gates input to every item at once.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.HiddenObjects.Minigame.Level.Components;
using BB.Features.SaveUpGame;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.HiddenObjects.Minigame.Level.Views
{
    internal class HiddenObjectsLevelView : UiControl, IHiddenObjectsLevelView
    {
        public HiddenObjectsLevelView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            Items = rootNode.CreateDictionary<IHiddenObjectsItemComponent>("item_", (id, node) => new HiddenObjectsItemComponent(id, node), (_, c) =>
            {
                // Each lambda captures its own component, so the handler receives the item that
                // was clicked and not the last one built.
                c.Clicked += () => ItemClicked(c);
            });
        }

        public IReadOnlyDictionary<int, IHiddenObjectsItemComponent> Items { get; }

        public event Action<IHiddenObjectsItemComponent> ItemClicked = _ => { };

        public void ActivateControls()
        {
            Content.BlockEvents = false;
        }

        public void DeactivateControls()
        {
            // Blocking events at the content root disables all items without touching each
            // component.
            Content.BlockEvents = true;
        }
    }
}
