using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using BB.Assets;
using BB.MonosyneExt;
using PackageAttributes;
using System.Threading.Tasks;
using Monosyne;

namespace BB.Features.Views.Generic
{
	[SceneResource("builtin/features/popups/shared/frame", "ttf_title.object")]
	public class FrameTtfTitleView : UiControl, IFrameTtfTitleView
	{
		LinearLayoutGroupNode _title_ttf;

		ControlNode _title;

		TtfTextNode _txt_title;

		public FrameTtfTitleView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager) { }

		public string Title
		{ 
			set 
			{
				_txt_title.SetText(value);
				Title_Update();
			} 
		}

		public TitleFontType Type { get { return TitleFontType.Ttf; } }

		public bool IsSupported(string text)
		{
			return true;
		}

		private void Title_Once()
		{
			_title.StateMachine.SendEvent("once");
		}

		private async Task Title_Once_Async()
		{
			await SendEventAsync(_title, "once");
		}

		private void Title_Update()
		{
			_title.StateMachine.SendEvent("update");
		}

		private async Task Title_Update_Async()
		{
			await SendEventAsync(_title, "update");
		}

		protected override void InitializeComponents()
		{
			this._title_ttf = _rootNode.FindById<LinearLayoutGroupNode>("title_ttf");
			this._title = _title_ttf.FindById<ControlNode>("title");
			this._txt_title = _title.FindById<TtfTextNode>("txt_title");
			base.InitializeComponents();
		}
	}
}
