#pragma warning disable 649

using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB;
using BB.Controllers;
using BB.Assets;
using BB.Features;
using BB.Features.Utils;
using BB.UI;
using BB.UI.Controls;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using PackageAttributes;
using static Monosyne.Renderers.VAlignment;

namespace BB.Features.Views.Generic
{
	[SceneResource("builtin/features/popups/shared/error", "scene.object")]
	internal class ErrorPopup : PopupWithFrame<ErrorPopupResult>, IErrorPopup
	{
		readonly AbstractButtonNode _infoButton;

		readonly AbstractButtonNode _supportButton;

		readonly ControlNode _errorTextAlignmentStates;

		readonly IControlComponentHolder _blitzyIconStates;

		readonly AbstractTextRendererNode _continueButtonTextNode;

		readonly AbstractTextRendererNode _codeTextNode;

		readonly MultilineBitmapTextNode _errorTextNode;

		readonly ContainerNode _tooltipPlaceholder;

		readonly ErrorPopupTooltip _tooltip;

		public ErrorPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, IPopupKeyboardSettings keyboardSettings)
			: base(rootNode, contentManager, uiFactory)
		{
			_infoButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("info_btn");
			_supportButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("support_bbtn");
			var continueButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("continue_bbtn");
			_blitzyIconStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("mcBlitzy");
			_errorTextAlignmentStates = _rootNode.FindByIdAndVerify<ControlNode>("verticalAlign");
			_tooltipPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("tooltip_placeholder");
			_codeTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("code_txt");
			_errorTextNode = _errorTextAlignmentStates.FindByIdAndVerify<MultilineBitmapTextNode>("error_txt");
			_continueButtonTextNode = continueButton.FindByIdAndVerify<AbstractTextRendererNode>("btn_txt");

			_tooltip = uiFactory.Create<ErrorPopupTooltip>(true);

			_infoButton.TouchEvent += InfoOnTouchEvent;

			continueButton.Clicked += () => { DoClose(ErrorPopupResult.Close); };
			_supportButton.Clicked += () => { DoClose(ErrorPopupResult.Support); };

			HideCloseButton();
			Title = "WHOOPS!";

			continueButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
		}

		public string Text
		{
			set
			{
				_codeTextNode.Hidden = true;
				InfoButtonHidden = true;

				_errorTextNode.SetText(value);
			}
		}

		public void MessageVerticalAlignment(VAlignment vAlignment)
		{
			if (vAlignment != Top)
			{
				_errorTextAlignmentStates.ToState("center");
			}
			else
			{
				_errorTextAlignmentStates.ToState("top");
			}
		}

		public bool SupportButtonHidden { set => _supportButton.Hidden = value; }

		public bool CloseButtonHidden
		{
			set
			{
				if (value)
				{
					HideCloseButton();
				}
				else
				{
					ShowCloseButton();
				}
			}
		}

		public bool InfoButtonHidden { set => _infoButton.Hidden = value; }

		public string ContinueButtonText { set => _continueButtonTextNode.SetText(value); }

		public void SetData(int errorCode, string message)
		{
			this._codeTextNode.SetText("Code: " + errorCode);
			this._errorTextNode.FitText(message);
		}

		public void SetBlitzyLampView()
		{
			this._blitzyIconStates.ToState("lamp");
		}

		protected override void OnDispose()
		{
			_tooltip.Dispose();
			base.OnDispose();
		}

		void InfoOnTouchEvent(WidgetNode widgetNode, AbstractTouchEvent abstractTouchEvent)
		{
			if (abstractTouchEvent is UpEvent upEvent)
			{
				this._tooltip.ShowInWorldPosition(_tooltipPlaceholder, upEvent.UpTouch.Location);
			}
		}
	}
}
#pragma warning restore 649
