/*
 * Maps each slot package to the folder segment used in resource paths. IndexedMiniGame holds a {0}
 * placeholder that SlotSceneUtils fills from format arguments. The other entries have no
 * placeholder, so formatting leaves them unchanged.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Views
{
    public static class SlotPackagesMapping
    {
        public static readonly Dictionary<SlotPackages, string> Paths = new Dictionary<SlotPackages, string>
        {
            [SlotPackages.Main] = "main",
            [SlotPackages.Preloader] = "preloader",
            [SlotPackages.Background] = "background",
            [SlotPackages.Collection] = "collection",
            [SlotPackages.Popups] = "popups",
            [SlotPackages.Sounds] = "sounds",
            [SlotPackages.Symbols] = "symbols",
            [SlotPackages.Scatter] = "scatter",
            [SlotPackages.BonusWheel] = "wheel",
            [SlotPackages.MiniGame] = "minigame",
            [SlotPackages.IndexedMiniGame] = "minigame_{0}"
        };
    }
}
