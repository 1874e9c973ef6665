/*
 * View with a click event, a write-only visibility flag and its own scene container node.
 */
using Monosyne.Scene.V3;
using System;

namespace BB.Features.LootInformation
{
    public interface ILootInfoView
    {
        event Action LootInfoClicked;
        bool LootInfoVisible { set; }
        ContainerNode LootInfoNode { get; }
    }
}
