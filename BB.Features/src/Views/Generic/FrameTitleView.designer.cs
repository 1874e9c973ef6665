using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using BB.Assets;
using BB.Features.Assets.Common;
using BB.MonosyneExt;
using PackageAttributes;
using Monosyne;
using Monosyne.Glyph;

namespace BB.Features.Views.Generic
{
	[SceneResource("builtin/features/popups/shared/frame", "title.object")]
	public class FrameTitleView : UiControl, IFrameTitleView
	{
		LinearLayoutGroupNode _title_simple;

		BitmapTextNode _txt_title;

		public FrameTitleView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager) { }

		public string Title { set => _txt_title.SetText(value); }

		public TitleFontType Type { get { return TitleFontType.Bitmap; } }

		public bool IsSupported(string text)
		{
			foreach (var glyph in _txt_title.TextLineRenderer.GlyphLineProvider.GlyphMap.GetGlyphs(text))
			{
				if (glyph == null)
				{
					return false;
				}
			}

			return true;
		}

		protected override void InitializeComponents()
		{
			this._title_simple = _rootNode.FindById<LinearLayoutGroupNode>("title_simple");
			this._txt_title = _title_simple.FindById<BitmapTextNode>("txt_title");
			base.InitializeComponents();
		}
	}
}
