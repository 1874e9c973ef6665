/*
 * Gives tumbling reels a type of their own, separate from ApparatusReel, which
 * TumbleApparatusReelFactory returns from Create.
 */
using BB.Slots.Common.Data;
using Monosyne;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Reels.Tumble
{
    /// <summary>
    /// Separate type for tumbling reels. All behaviour is inherited from ApparatusReel, and
    /// arguments pass straight through.
    /// </summary>
    public class TumbleApparatusReel : ApparatusReel
    {
        /// <summary>
        /// All ten parameters go to the base constructor in the order they are declared, so any
        /// change to ApparatusReel's constructor must be made here too.
        /// </summary>
        public TumbleApparatusReel(Game game, CellGroupModel model, ClientBehaviorModel behavior, 
            ContainerNode staticContainer, ContainerNode animContainer, ContainerNode croppedAnimContainer,
            IReelSymbolsSource originalSymbolsSource, IList<SymbolBundle> symbolsBundle, 
            IReelEnumeratorFactory enumeratorFactory, IReelsEngineFactory reelsEngineFactory)
            : base(game, model, behavior, staticContainer, animContainer, croppedAnimContainer, originalSymbolsSource, symbolsBundle, enumeratorFactory, reelsEngineFactory)
        {
        }
    }
}
