#pragma warning disable 649

using System.Threading.Tasks;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB;
using BB.Controllers;
using BB.Assets;
using BB.Features.Utils;
using BB.UI.Controls;
using BB.MonosyneExt;
using PackageAttributes;
using static Monosyne.Scene.Common.BinaryFunctions;

namespace BB.Features.Views.Generic
{
	[SceneResource("builtin/features/popups/shared/oops_var2", "scene.object")]
	public class InformationPopup : PopupWithFrame<InformationPopupResult>, IInformationPopup, ICancallable
	{
		MultilineBitmapTextNode _error_txt;

		MultilineBitmapTextNode _error_txt2;

		ButtonNode _try_again_bbtn;

		SoundNode _mc_sfxButtonSound;

		private InformationPopupResult _continueButtonBehavior = InformationPopupResult.Continue;

		public InformationPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, IPopupKeyboardSettings keyboardSettings)
			: base(rootNode, contentManager, uiFactory)
		{
			Title = "Oops!";

			_try_again_bbtn.Clicked += () =>
			{
				DoClose(_continueButtonBehavior);
			};

			_try_again_bbtn.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
		}

		public IInformationPopup WithTitle(string title)
		{
			Title = title;
			return this;
		}

		public IInformationPopup WithHeader(string header)
		{
			_error_txt.SetText(header);
			return this;
		}

		public IInformationPopup WithBody(string body)
		{
			_error_txt2.SetText(body);
			return this;
		}

		public IInformationPopup WithContinueBehavior(InformationPopupResult continueBehavior)
		{
			this._continueButtonBehavior = continueBehavior;
			return this;
		}

		public IInformationPopup WithConfiguration(bool hideCloseButton)
		{
			if (hideCloseButton)
			{
				this.HideCloseButton();
			}
			return this;
		}

		private void Try_again_bbtn_Up()
		{
			_try_again_bbtn.StateMachine.SendEvent("up");
		}

		private async Task Try_again_bbtn_Up_Async()
		{
			await SendEventAsync(_try_again_bbtn, "up");
		}

		protected override void InitializeComponents()
		{
			this._error_txt = _rootNode.FindById<MultilineBitmapTextNode>("error_txt");
			this._error_txt2 = _rootNode.FindById<MultilineBitmapTextNode>("error_txt2");
			this._try_again_bbtn = _rootNode.FindById<ButtonNode>("try_again_bbtn");
			this._mc_sfxButtonSound = _try_again_bbtn.FindById<SoundNode>("mc_sfxButtonSound");
			base.InitializeComponents();
		}
	}
}
#pragma warning restore 649
