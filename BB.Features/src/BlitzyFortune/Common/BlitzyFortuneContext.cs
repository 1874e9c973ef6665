/*
 * Holds the open-feature state from the server and supplies its skin. Only the first Initialize
 * call stores the model and seeds the elite state holder from its EliteState; later calls change
 * nothing.
 */
namespace BB.Features.BlitzyFortune.Common
{
    internal class BlitzyFortuneContext : IBlitzyFortuneContext, IBlitzyFortuneSkinProvider
    {
        private readonly IBlitzyFortuneEliteStateHolder _eliteStateHolder;
        private bool _initialized;
        
        public BlitzyFortuneContext(IBlitzyFortuneEliteStateHolder eliteStateHolder)
        {
            _eliteStateHolder = eliteStateHolder;
        }
        
        public Communication.Model.OpenBlitzyFortuneModel OpenState { get; private set; }

        /// <summary>
        /// openState and its EliteState must be non-null, since both are dereferenced before the
        /// flag is set. If that throws, OpenState is already assigned but a later call can still
        /// retry.
        /// </summary>
        public void Initialize(Communication.Model.OpenBlitzyFortuneModel openState)
        {
            if (_initialized)
            {
                return;
            }
            
            OpenState = openState;
            _eliteStateHolder.Initialize(OpenState.EliteState.IsEliteWheelUnlocked);
            _initialized = true;
        }
        
        /// <summary>
        /// Returns null until Initialize has stored a model.
        /// </summary>
        public string GetSkin() => OpenState?.Skin;
    }
}
