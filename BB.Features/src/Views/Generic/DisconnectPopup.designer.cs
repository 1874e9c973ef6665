#pragma warning disable 649
#pragma warning disable 169

using System;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Fsm;
using Monosyne.Renderers;
using Monosyne.Scene.Common;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB;
using BB.Controllers;
using BB.Assets;
using BB.Features.Utils;
using BB.UI;
using BB.UI.Controls;
using BB.MonosyneExt;
using BB.Features.Communication.StaticData;
using Core.Utils;
using PackageAttributes;
using static Monosyne.Scene.Common.BinaryFunctions;

namespace BB.Features.Views.Generic
{
	[SceneResource("builtin/features/popups/shared/oops", "scene.object")]
	public class DisconnectPopup : PopupWithFrame<Unit>, IDisconnectPopup, ICancallable
	{
		public event Action Clicked = () => { };

		readonly IOverlayFactory _overlayFactory;

		ControlNode _mcBlitzy;

		ControlNode _text_cont;

		MultilineBitmapTextNode _error_txt;

		ButtonNode _try_again_bbtn;

		ButtonNode _support_bbtn;

		BitmapTextNode _btn_txt;

		SoundNode _try_again_bbtn_mc_sfxButtonSound;

		ContainerNode _support_bbtn_mc_sfxButtonSound;

		public DisconnectPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, IOverlayFactory overlayFactory, IPopupKeyboardSettings keyboardSettings)
			: base(rootNode, contentManager, uiFactory)
		{
			_overlayFactory = overlayFactory;
			Title = "Oops!";
			_error_txt.SetText("There was a problem with your connection to our servers.");

			_try_again_bbtn.Clicked += () => { Clicked(); };

			_try_again_bbtn.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
			HideCloseButton();
		}

		public IDisposable ShowSpinner(IViewContext context)
		{
			var spinnerPlaceholder = new ContainerNode(_try_again_bbtn.Game, 0);
			spinnerPlaceholder.TransformModel.Position = _try_again_bbtn.TouchableArea.GetMidpoint();
			_try_again_bbtn.AddChild(spinnerPlaceholder);

			var removePlaceholder = new Core.Utils.Disposable(() =>
			{
				spinnerPlaceholder.RemoveFromParent(ComponentRemoveMode.Dispose);
			});

			return new CompositeDisposable(
				_overlayFactory.Show(context, OverlaySettings.InvisibleOverlay),
				_overlayFactory.ShowSpinner(spinnerPlaceholder),
				removePlaceholder);
		}

		private void Try_again_bbtn_Up()
		{
			_try_again_bbtn.StateMachine.SendEvent("up");
		}

		private async Task Try_again_bbtn_Up_Async()
		{
			await SendEventAsync(_try_again_bbtn, "up");
		}

		private void Text_cont_TryAgain()
		{
			_text_cont.StateMachine.SendEvent("try_again");
		}

		private async Task Text_cont_TryAgain_Async()
		{
			await SendEventAsync(_text_cont, "try_again");
		}

		private void Text_cont_Continue()
		{
			_text_cont.StateMachine.SendEvent("continue");
		}

		private async Task Text_cont_Continue_Async()
		{
			await SendEventAsync(_text_cont, "continue");
		}

		private void Support_bbtn_Hide()
		{
			_support_bbtn.StateMachine.SendEvent("hide");
		}

		private async Task Support_bbtn_Hide_Async()
		{
			await SendEventAsync(_support_bbtn, "hide");
		}

		private void Support_bbtn_Up()
		{
			_support_bbtn.StateMachine.SendEvent("up");
		}

		private async Task Support_bbtn_Up_Async()
		{
			await SendEventAsync(_support_bbtn, "up");
		}

		protected override void InitializeComponents()
		{
			this._error_txt = _rootNode.FindById<MultilineBitmapTextNode>("error_txt");
			this._try_again_bbtn = _rootNode.FindById<ButtonNode>("try_again_bbtn");
			this._support_bbtn = _rootNode.FindById<ButtonNode>("support_bbtn");
			this._mcBlitzy = _rootNode.FindById<ControlNode>("mcBlitzy");
			this._text_cont = _try_again_bbtn.FindById<ControlNode>("text_cont");
			this._btn_txt = _support_bbtn.FindById<BitmapTextNode>("btn_txt");
			this._try_again_bbtn_mc_sfxButtonSound = _try_again_bbtn.FindById<SoundNode>("mc_sfxButtonSound");
			this._support_bbtn_mc_sfxButtonSound = _support_bbtn.FindById<ContainerNode>("mc_sfxButtonSound");
			base.InitializeComponents();
		}
	}
}
#pragma warning restore 169
#pragma warning restore 649
