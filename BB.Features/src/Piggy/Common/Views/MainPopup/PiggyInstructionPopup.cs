/*
 * Instruction popup whose required close button closes it with Unit.Nothing, and which also
 * handles the back button. SetData switches the optional modes control to a state named after the
 * modes count, so 3 modes gives "modes_3".
 */
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using PackageAttributes;
using ContentViewExtensions = BB.Assets.ContentViewExtensions;
using NodeUtils = BB.MonosyneExt.Utils.NodeUtils;
using StateUtils = BB.MonosyneExt.Utils.StateUtils;
using BB.MonosyneExt.Utils;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    using BB.Assets;
    using BB.MonosyneExt;
    using Models.Piggy;
    using Monosyne.Scene.V3.Widgets;

    class PiggyInstructionPopup : Popup<Unit>, IPiggyInstructionPopup
    {
        private readonly IControlComponentHolder _modesControl;

        public PiggyInstructionPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _modesControl = rootNode.FindById<IControlComponentHolder>("modes_control");

            // VerifyElementNotNull is given the id "close" so a missing close node is reported
            // under that name.
            var close = rootNode.FindById<ButtonNode>("close").VerifyElementNotNull("close");
            HandleCloseButton(close, Unit.Nothing);

            HandleBackButton();
        }

        public virtual void SetData(PiggyInfoModel data)
        {
            // The null-conditional skips this when the layout has no "modes_control" node.
            _modesControl?.ToStateSafe($"modes_{data.ModesCount}");
        }
    }
}
