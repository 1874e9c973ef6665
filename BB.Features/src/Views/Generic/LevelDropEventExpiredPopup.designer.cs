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
	[SceneResource("builtin/bingo/popups/level_drop", "scene.object")]
	internal class LevelDropEventExpiredPopup : PopupWithFrame<Unit>, ILevelDropEventExpiredPopup
	{
		ButtonNode _continue_btn;

		MultilineBitmapTextNode _message;

		BitmapTextNode _message_top;

		SoundNode _mc_sfxButtonSound;

		public LevelDropEventExpiredPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory)
			: base(rootNode, contentManager, uiFactory)
		{
			Title = LanguageManager.GetText(734);
			_message_top.Localize(735);
			_message.Localize(736);
			_continue_btn.Clicked += () => { DoClose(Unit.Nothing); };
		}

		private void Continue_btn_Up()
		{
			_continue_btn.StateMachine.SendEvent("up");
		}

		private async Task Continue_btn_Up_Async()
		{
			await SendEventAsync(_continue_btn, "up");
		}

		protected override void InitializeComponents()
		{
			this._continue_btn = _rootNode.FindById<ButtonNode>("continue_btn");
			this._message = _rootNode.FindById<MultilineBitmapTextNode>("message");
			this._message_top = _rootNode.FindById<BitmapTextNode>("message_top");
			this._mc_sfxButtonSound = _continue_btn.FindById<SoundNode>("mc_sfxButtonSound");
			base.InitializeComponents();
		}
	}
}
#pragma warning restore 649
