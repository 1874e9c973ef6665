/*
 * View over the "wave" state holder, offering three moves: an immediate switch to wave-in, a
 * wave-out action that completes when its state finishes, and a quick in-and-out action that ends
 * back in "default". The popup view places it in its wave placeholder and calls these moves from
 * its shuffle sequences.
 */
namespace BB.Features.PickCrab.Game.Resources.Views
{
    using Monosyne.Actions;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using MonosyneExt.Utils;
    using BB.Assets;
    using Monosyne.Content;
    using MonosyneExt;
    using Utils;
    using Parallels = Monosyne.Actions.Parallel;


    internal class PickCrabGameWaveView : UiControl, IPickCrabGameWaveView
    {
        private readonly IControlComponentHolder _waveStates;

        /// <summary>
        /// Despite the Get prefix, it switches state immediately and returns nothing; the caller
        /// wraps it in a FuncAction.
        /// </summary>
        public void GetWaveInAction()
        {
            _waveStates.ToState("wave_in");
        }

        public AbstractAction GetWaveOutAction()
        {
            return _waveStates.ChangeStateAndWait("wave_out");
        }

        public AbstractAction GetQuickWaveInOutAction()
        {
            // The quick state is waited out first, and only then is the holder set back to
            // "default" as a separate step.
            return
                new Sequence(
                    _waveStates.ChangeStateAndWait("wave_in_out_quick"),
                    new FuncAction(
                        () =>
                        {
                            // Leaves the wave in its "default" state after the quick animation,
                            // rather than on its last quick frame.
                            _waveStates.ToState("default");
                        }));
        }

        public PickCrabGameWaveView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _waveStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("wave");
        }
    }
}
