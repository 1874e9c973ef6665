#pragma warning disable 649

using System.Threading.Tasks;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB;
using BB.Features.Communication.StaticData;
using BB.Controllers;
using BB.Assets;
using BB.Features.Utils;
using BB.UI.Controls;
using BB.MonosyneExt;
using PackageAttributes;
using static Monosyne.Scene.Common.BinaryFunctions;

namespace BB.Features.Views.Generic
{
	[SceneResource("builtin/features/popups/shared/generic", "scene.object")]
	public class GenericPopup : PopupWithFrame<Unit>, IGenericPopup, ICancallable
	{
		MultilineTtfTextNode _message_txt;

		ButtonNode _popup_btn;

		BitmapTextNode _btn_txt;

		SoundNode _mc_sfxButtonSound;

		public GenericPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, IPopupKeyboardSettings keyboardSettings)
			: base(rootNode, contentManager, uiFactory)
		{
			HandleCloseButton(_popup_btn);

			_popup_btn.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
		}

		public IGenericPopup WithTitle(string title)
		{
			Title = title;
			return this;
		}

		public IGenericPopup WithMessage(string message)
		{
			_message_txt.SetText(message);
			return this;
		}

		public IGenericPopup WithButtonText(string buttonText)
		{
			_btn_txt.SetText(buttonText);
			return this;
		}

		public IGenericPopup WithoutClose()
		{
			HideCloseButton();
			return this;
		}

		private void Popup_btn_Up()
		{
			_popup_btn.StateMachine.SendEvent("up");
		}

		private async Task Popup_btn_Up_Async()
		{
			await SendEventAsync(_popup_btn, "up");
		}

		protected override void InitializeComponents()
		{
			this._message_txt = _rootNode.FindById<MultilineTtfTextNode>("message_txt");
			this._popup_btn = _rootNode.FindById<ButtonNode>("popup_btn");
			this._btn_txt = _popup_btn.FindById<BitmapTextNode>("btn_txt");
			this._mc_sfxButtonSound = _popup_btn.FindById<SoundNode>("mc_sfxButtonSound");
			base.InitializeComponents();
		}
	}
}
#pragma warning restore 649
