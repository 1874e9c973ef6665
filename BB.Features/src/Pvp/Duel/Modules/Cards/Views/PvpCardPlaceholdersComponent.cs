/*
 * Finds the four container nodes the duel card view hangs its content on and exposes them as
 * properties.
 */
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class PvpCardPlaceholdersComponent : IPvpCardPlaceholdersComponent
    {
        /// <summary>
        /// All four lookups run once here, so a missing id shows up when the component is built
        /// rather than when a property is first used.
        /// </summary>
        public PvpCardPlaceholdersComponent(ContainerNode rootNode)
        {
            CardPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("card_ph");
            BingoButtonPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("bingo_btn_ph");
            CardAnimationsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("bingo_ph");
            SquaresAnimationsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("grid_cells");
        }

        public ContainerNode CardPlaceholder { get; }
        public ContainerNode BingoButtonPlaceholder { get; }
        public ContainerNode CardAnimationsPlaceholder { get; }
        public ContainerNode SquaresAnimationsPlaceholder { get; }
    }
}
