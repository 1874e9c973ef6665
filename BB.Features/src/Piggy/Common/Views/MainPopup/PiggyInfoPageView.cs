/*
 * Wraps one info page control: SetData writes the credits amount comma-separated into the
 * "credits" text, and Show or Hide switch the control to "show" or "hide". The same control serves
 * as Content, and an optional "animations" child is exposed, with HasAnimationControl reporting
 * whether it was found.
 */
using BB.Assets;
using BB.Features.Models.Piggy;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    class PiggyInfoPageView : ContentViewBase, IPiggyInfoPageView
    {
        private readonly ControlNode _control;
        private readonly AbstractTextRendererNode _amount;

        public override ContainerNode Content { get; }
        public bool HasAnimationControl => AnimationControl != null;
        public ControlNode AnimationControl { get; }

        public PiggyInfoPageView(ControlNode control)
        {
            _control = control;
            Content = control;
            _amount = control.FindById<AbstractTextRendererNode>("credits");
            AnimationControl = control.FindById<ControlNode>("animations");
        }

        public virtual void SetData(PiggyInfoModel data)
        {
            _amount.ChangeText(data.CreditsAmount.ToCommaSeparatedString());
        }

        public void Show() => _control.ToState("show");
        public void Hide() => _control.ToState("hide");
    }
}
