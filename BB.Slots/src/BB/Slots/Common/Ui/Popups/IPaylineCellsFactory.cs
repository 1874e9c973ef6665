/*
 * Paytable payline support. MapPaylineCells takes the apparatus, and GeneratePaylinePages returns
 * an array of page containers for a page size and an owning GameComponent.
 */
using BB.Slots.Common.Reels;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Popups
{
    internal interface IPaylineCellsFactory
    {
        void MapPaylineCells(IApparatus apparatus);
        ContainerNode[] GeneratePaylinePages(Game game, Size pageSize, GameComponent owner);
    }
}
