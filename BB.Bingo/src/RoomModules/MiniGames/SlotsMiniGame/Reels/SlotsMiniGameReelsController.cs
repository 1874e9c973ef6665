/*
 * Builds the slot reels once the symbol artwork loads, then drives their spin and their staggered
 * stop. OnStart loads the symbols view. On success CreateReels builds the reels over the layout's
 * strip and wraps them in a node so the scene updates them. On failure the controller completes
 * with LoadSymbolsError. Spin starts all reels together. StopAsync stops them one at a time,
 * waiting for each reel's stop event and the layout's delay before the next, and then animates the
 * winners. The layout behaviour is picked once in the constructor and read by all of these.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Modules.Features.Slots.Reels;
using BB.Bingo.Room.Modules.Features.Slots.Views;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.MiniGames.Common.Models;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views;
using BB.Controllers;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Reels
{
    /// <summary>
    /// The slots mini game's reels: one reel of one cell in each "reel_N" area, spinning over the
    /// reel strip of the game's layout (the mobile one in the mobile room) and stopping, one after
    /// another, on the symbols a step's view names. Completes only when the symbols fail to load.
    /// </summary>
    internal class SlotsMiniGameReelsController : ControllerWithResultBase<ReelsErrorReason>
    {
        /// <summary>
        /// ReelsArea both holds the reel_N areas and receives the updating node; SymbolsPath is the
        /// resource OnStart loads.
        /// </summary>
        public class Parameters
        {
            public readonly MiniGameModel Model;
            public readonly ContainerNode ReelsArea;
            public readonly string SymbolsPath;
            public readonly ISlotsMiniGameSoundsView SoundsView;

            public Parameters(MiniGameModel model, ContainerNode reelsArea, string symbolsPath, ISlotsMiniGameSoundsView soundsView)
            {
                Model = model;
                ReelsArea = reelsArea;
                SymbolsPath = symbolsPath;
                SoundsView = soundsView;
            }
        }

        private readonly Parameters _parameters;
        private readonly IReelFactory _reelFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly MiniGameBehaviourModel _behaviour;
        /// <summary>
        /// Filled only by CreateReels, so before the symbols load Spin and StopAsync loop over
        /// nothing and IsSpinning is false.
        /// </summary>
        private readonly List<Reel> _reels = new List<Reel>();

        /// <summary>
        /// Owned here once loaded and disposed in OnDispose.
        /// </summary>
        private ISymbolsView _symbolsView;
        private UpdateableNode _reelsNode;

        public SlotsMiniGameReelsController(Parameters parameters, IReelFactory reelFactory,
            ICreateResourceCommand createResourceCommand, IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _parameters = parameters;
            _reelFactory = reelFactory;
            _createResourceCommand = createResourceCommand;
            // Read once here; a later change of IsActive does not switch the layout.
            _behaviour = bffModuleInfoProvider.IsActive
                ? parameters.Model.MobileBehaviour
                : parameters.Model.NonMobileBehaviour;
        }

        /// <summary>
        /// True while any reel can still be stopped.
        /// </summary>
        public bool IsSpinning => _reels.Any(r => r.CanBeStopped);

        /// <summary>
        /// Starts every reel at the layout's spin speed.
        /// </summary>
        public void Spin()
        {
            _parameters.SoundsView.PlaySpinStart();

            foreach (var reel in _reels)
            {
                // Any win animation from the last stop is ended before the reel blurs and
                // restarts.
                reel.StopAnimation();
                reel.StartBlur();
                // The layout's spin speed is applied as a vertical velocity.
                reel.Start(0, new Vector2D(0, _behaviour.SpinSpeed), _behaviour.OvershootTime);
            }
        }

        /// <summary>
        /// Stops the reels in order, each on the symbol the view names for it, the layout's stop
        /// delay apart, and animates the winning ones.
        /// </summary>
        public async Task StopAsync(string[] view, int[] winningSymbols, CancellationToken token)
        {
            for (var i = 0; i < _reels.Count; i++)
            {
                var reel = _reels[i];
                // A fresh completion source per reel turns the reel's SlotsStoped event into
                // something awaitable; the finally block removes the handler whether the wait ends
                // or is cancelled.
                var stopped = new TaskCompletionSource<bool>();
                Action onStopped = () => stopped.TrySetResult(true);
                reel.SlotsStoped += onStopped;

                // A missing or short view passes null to the symbol lookup for the reels past its
                // end: with a two-entry view and three reels, reel 2 looks up null.
                reel.Stop(0, new[] { GetSymbolIndex(view != null && i < view.Length ? view[i] : null) });

                // Cancelling the token cancels the wait, so the await throws and StopAsync ends
                // without stopping the remaining reels or animating any.
                using (token.Register(() => stopped.TrySetCanceled()))
                {
                    try
                    {
                        await stopped.Task;
                    }
                    finally
                    {
                        reel.SlotsStoped -= onStopped;
                    }
                }

                reel.StopBlur();
                _parameters.SoundsView.PlayReelStop(i);

                // The delay falls only between reels: three reels wait twice, with no wait after
                // the last.
                if (i < _reels.Count - 1)
                {
                    await MonosyneTimer.WaitSafeAsync(_behaviour.StopDelay, _parameters.ReelsArea.GetFramePulse(), token);
                }
            }

            // Entries of winningSymbols are matched against reel positions: {0, 2} over three
            // reels animates reels 0 and 2, duplicates collapse, and null animates none.
            var winning = new HashSet<int>(winningSymbols ?? new int[0]);
            for (var i = 0; i < _reels.Count; i++)
            {
                if (winning.Contains(i))
                {
                    _reels[i].StartAnimation();
                }
            }
        }

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var result = await _createResourceCommand.ExecuteAsync<ISymbolsView>(_parameters.SymbolsPath,
                DownloadSettings.Default, StopToken);

            // The controller stopped during the load, so a view that did load is disposed rather
            // than kept, and no result is reported.
            if (!IsControllerAlive)
            {
                if (result.IsCompleted)
                {
                    result.Result.Dispose();
                }

                return;
            }

            if (!result.IsCompleted)
            {
                // The only place this controller completes.
                Complete(ReelsErrorReason.LoadSymbolsError);
                return;
            }

            _symbolsView = result.Result;
            CreateReels();
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
            // Still null when the symbols never loaded, in which case there is no node to remove.
            if (_reelsNode != null)
            {
                _parameters.ReelsArea.RemoveChild(_reelsNode);
            }

            _reels.ForEach(r => r.Dispose());
            _symbolsView?.Dispose();
        }

        private void CreateReels()
        {
            var game = _parameters.ReelsArea.Game;
            var symbolModel = new SymbolModel(_parameters.Model.Symbols, _symbolsView);
            // Strip names without a matching symbol give -1 and are dropped, so the strip can be
            // shorter than the layout's list.
            var strip = _behaviour.ReelStrip.Select(GetSymbolIndex).Where(i => i >= 0).ToList();

            for (var i = 0; i < _behaviour.ReelsCount; i++)
            {
                // Areas are looked up as reel_0 up to reel_(ReelsCount - 1); every reel shares the
                // one symbol model and strip.
                var area = _parameters.ReelsArea.FindById<ContainerNode>($"reel_{i}");
                var reel = _reelFactory.CreateReel(game, symbolModel, area, strip);
                // Initialize and then Configure run before the reel joins the list and before the
                // updating node is built.
                reel.Initialize();
                reel.Configure();
                _reels.Add(reel);
            }

            // The reels are engine components, not nodes: this node updates them with the scene.
            _reelsNode = new UpdateableNode(game, _reels.Cast<Monosyne.Components.GameComponent>().ToArray());
            _parameters.ReelsArea.AddChild(_reelsNode);
        }

        /// <summary>
        /// A symbol's index is its place in the game's symbols; an unknown name gives -1.
        /// </summary>
        private int GetSymbolIndex(string instanceName)
        {
            // Names are compared exactly, and the first match wins.
            return Array.FindIndex(_parameters.Model.Symbols, s => s.InstanceName == instanceName);
        }
    }
}
