/*
 * View for the email verification prompt. The close button goes to the base popup's close
 * handling, the set button raises CheckYourEmailClicked, and Appeared is raised once the popup is
 * shown, before the base OnShowed runs.
 */
using System;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.EditProfile.Email.Views
{
	internal class EmailVerificationPopup : BB.Assets.Popup<Unit>, IEmailVerificationPopup
	{
		/// <summary>
		/// Empty initial handlers let both events be raised with no subscriber attached.
		/// </summary>
		public event Action Appeared = () => { };
		public event Action CheckYourEmailClicked = () => { };

		public EmailVerificationPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
            AbstractButtonNode closeButton = rootNode.FindById<AbstractButtonNode>("close_btn").VerifyElementNotNull<AbstractButtonNode>("close_btn");
            HandleCloseButton(closeButton);
            AbstractButtonNode setButton = rootNode.FindById<AbstractButtonNode>("set_btn").VerifyElementNotNull<AbstractButtonNode>("set_btn");
            setButton.Clicked += () => { CheckYourEmailClicked(); };
		}

        protected override void OnShowed()
        {
            Appeared();
            base.OnShowed();
        }
	}
}
