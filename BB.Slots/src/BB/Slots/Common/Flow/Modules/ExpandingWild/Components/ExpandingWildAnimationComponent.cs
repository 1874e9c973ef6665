/*
 * Plays the expanding wild animation on each reel listed in the spin data. When a reel's animation
 * finishes, that reel's top symbol is replaced with one tall symbol spanning the configured rows.
 * ExpandAsync starts one task per reel and waits for all of them. Each task looks up the reel's
 * settings, finds its placeholder node, creates a transition view, plays it, writes the symbol and
 * detaches the view. A missing setting, placeholder or scene is logged and skips only that reel.
 */
using BB.Assets;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Data;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Services;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Views;
using BB.Slots.Common.Info;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using XLog;

namespace BB.Slots.Common.Flow.Modules.ExpandingWild.Components
{
    internal class ExpandingWildAnimationComponent : LooseSlotComponentBase, IExpandingWildAnimationService
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ExpandingWildAnimationComponent));

        private readonly ISymbolsProvider _symbolsProvider;
        private readonly IExpandindWildNameConvention _nameConvention;
        private readonly ISlotViewsFactory _slotViewsFactory;
        private readonly IMachineSoundModel _soundModel;

        #region -- Constructors --

        public ExpandingWildAnimationComponent(
            ISymbolsProvider symbolsProvider,
            IExpandindWildNameConvention nameConvention,
            ISlotViewsFactory slotViewsFactory,
            IMachineSoundModel soundModel
        )
        {
            _symbolsProvider = symbolsProvider;
            _nameConvention = nameConvention;
            _slotViewsFactory = slotViewsFactory;
            _soundModel = soundModel;
        }

        #endregion

        #region -- Services implementation --

        public Task ExpandAsync(
            IApparatus apparatus,
            ExpandingWildData expandingWildData,
            CancellationToken token
        )
        {
            // Nothing runs if the machine's expanding wild settings equal Empty or no reel holds a
            // wild. The sound is started once for all reels, not once per reel.
            if (!apparatus.Model.Info.ClientBehavior.ExpandingWildSettings.Equals(ExpandingWildSettingsModel.Empty)
                && expandingWildData.WildReels.Length > 0
            )
            {
                var tasks = new List<Task>(expandingWildData.WildReels.Length);

                _soundModel.GetCustomSound("symbol_expand").Play(true);

                foreach (int reel in expandingWildData.WildReels)
                {
                    tasks.Add(BuildAnimationTaskAsync(apparatus, reel, token));
                }

                // The per-reel animations run concurrently, and the returned task completes when
                // all of them have finished.
                return Task.WhenAll(tasks);
            }

            return TaskUtils.CompletedTask;
        }

        #endregion

        #region -- Other methods --

        private async Task BuildAnimationTaskAsync(IApparatus apparatus, int reel, CancellationToken token)
        {
            // Reel numbers are treated as 1-based. Settings are looked up by reel number, while
            // the placeholder, the scene and the symbol unit use the 0-based index. Example: reel
            // 3 gives index 2, "expanding_placeholder2" and "transition_W2".
            int reelIndex = reel - 1;

            ExpandingWildReelModel settings = apparatus.Model.Info.ClientBehavior.ExpandingWildSettings.GetSettingsForReel(reel);

            if (settings.Equals(ExpandingWildReelModel.Empty))
            {
                Log.Error($"Expanding wild settings not found for reel {reel} (index = {reelIndex}).");
                return;
            }

            string placeholderName = $"expanding_placeholder{reelIndex}";
            ContainerNode placeholder = apparatus.BackGroup.Container.FindById<ContainerNode>(placeholderName);

            if (placeholder == null)
            {
                Log.Error($"Expanding wild placeholder '{placeholderName}' not found for reel {reel} (index = {reelIndex}).");
                return;
            }

            string sceneName = $"transition_W{reelIndex}";

            if (_slotViewsFactory.TryCreateAndInitialize(
                SlotPackages.Symbols,
                $"{sceneName}.object",
                out IExpandindWildView expandindWildView
            ))
            {
                // The using block disposes the view on every exit path, including the early return
                // on cancellation.
                using (expandindWildView)
                {
                    placeholder.AddChild(expandindWildView.Content);

                    await expandindWildView.ExpandAsync(
                        sceneName,
                        _nameConvention.GetExpandStateName(reelIndex, 0),
                        token
                    );

                    // A canceled animation leaves the reel's symbols unchanged.
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // Symbols must hold at least one entry, because First throws on an empty
                    // sequence. Only the first entry's value chooses the symbol, and the entry
                    // count sets the height. Example: three entries give Size(1, 3) at row 0.
                    KeyValuePair<int, int> slotModel = settings.Symbols.First();
                    int symbolInfo = slotModel.Value;

                    int complexSymbolIndex =
                        _symbolsProvider.Wrapper.FindSymbol(symbolInfo, false).EnumerationInfo.ComplexIndex;

                    apparatus.GetSymbolsUnit()
                        .SetSymbol(reelIndex, 0, complexSymbolIndex, new Size(1, settings.Symbols.Count));

                    // ExpandingWildTransition content disposed by ExpandindWildView

                    placeholder.RemoveChild(expandindWildView.Content);

                    // Wait transition nodes destroying
                    await placeholder.Game.NextFrameActionPass;
                }
            }
            else
            {
                Log.Error($"Expanding wild transition scene '{sceneName}' not found for reel {reel} (index = {reelIndex}).");
            }
        }

        #endregion
    }
}
