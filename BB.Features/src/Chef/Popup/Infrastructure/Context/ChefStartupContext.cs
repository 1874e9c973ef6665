/*
 * Extends the page context with startup data — request result, popup, link action, tutorial and
 * cooking-flow controllers — and tightens CanBeUsed to require them.
 */
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Main.CookingFlow;
using BB.Features.Chef.Popup.Tutorial;
using BB.MonosyneExt;

namespace BB.Features.Chef.Popup.Infrastructure.Context
{
    internal class ChefStartupContext : ChefContext
    {
        public ChefRequestDataResult RequestDataResult;
        public IChefPopup Popup;
        public ChefLinkAction LinkAction;
        public bool IsTutorialHasSteps;
        public bool IsTutorialViewDownloaded;
        public ChefTutorialController TutorialController;
        public ChefCookingFlowController CookingFlowController;

        /// <summary>
        /// A missing RequestDataResult reads as Undefined, so IsDataReady is false until a request
        /// has succeeded.
        /// </summary>
        public ChefApiCommandResult ApiCommandResult => RequestDataResult?.ApiCommandResult ?? ChefApiCommandResult.Undefined;
        public bool IsDataReady => ApiCommandResult == ChefApiCommandResult.Succeed;

        /// <summary>
        /// A tutorial controller is required only when the tutorial has steps; the base context's
        /// own checks must also pass.
        /// </summary>
        public override bool CanBeUsed => IsDataReady &&
                                          Popup != null &&
                                          (!IsTutorialHasSteps || TutorialController != null) &&
                                          base.CanBeUsed;

        /// <summary>
        /// Each owned part is disposed null-tolerantly, since startup may have stopped before
        /// creating it, and then the base context is disposed.
        /// </summary>
        public override void Dispose()
        {
            Popup.DisposeIfNotNull();
            TutorialController.DisposeIfNotNull();
            CookingFlowController.DisposeIfNotNull();

            base.Dispose();
        }
    }
}
