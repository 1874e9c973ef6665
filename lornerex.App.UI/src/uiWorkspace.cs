/*
 * Provides a workspace area that fills its parent. The constructor docks it to fill, sets padding,
 * spacing and the fill from the theme, and then applies styles. The setup's Background overloads
 * each replace Fill with a solid, gradient, image or given fill.
 */
using lornerex.App;
using lornerex.App.UI;
using SkiaSharp;

namespace lornerex.App.UI
{
	public class uiWorkspaceSetup : uiObjectSetupBase<uiWorkspaceSetup>
	{
		private uiWorkspace workspace;

		public uiWorkspaceSetup (uiWorkspace workspace)
			: base(workspace)
		{
			this.workspace=workspace;
		}

		public static implicit operator uiWorkspace (uiWorkspaceSetup s)
		{
			return s.workspace;
		}

		public uiWorkspaceSetup Background (SKColor color)
		{
			// Every overload replaces Fill, so the last Background call wins.
			workspace.Fill=new uiFillSolid(color);
			return this;
		}

		public uiWorkspaceSetup Background (SKColor start, SKColor end, uiGradientDirection direction = uiGradientDirection.TopToBottom)
		{
			workspace.Fill=new uiFillLinearGradient(start, end, direction);
			return this;
		}

		public uiWorkspaceSetup Background (uiBitmapResource image, uiImageSizeMode sizeMode = uiImageSizeMode.Cover, float opacity = 1.0f)
		{
			workspace.Fill = new uiFillImage(image, sizeMode, opacity);
			return this;
		}

		public uiWorkspaceSetup Background (uiFill fill)
		{
			workspace.Fill=fill;
			return this;
		}
	}

	[dataComponent("Workspace")]
	public class uiWorkspace : uiObject
	{
		public uiWorkspace (string classes = null, uiStyle style = null) : base (classes, style)
		{
			Design();
			// Only the type is passed here. The classes argument reaches only the base
			// constructor.
			Style.Apply<uiWorkspace>(this);
		}

		public uiWorkspaceSetup Setup { get; private set; }

		/// <summary>
		/// Calling Design again creates a new Setup and resets Fill to the theme fill, which
		/// discards any Background set before.
		/// </summary>
		public void Design ()
		{
			Setup = new uiWorkspaceSetup(this);
			Setup.
				Layout_Dock_Fill().
				Padding(ParseValue(Theme.WorkspacePadding)).
				Spacing(Theme.Spacing);
			Fill = Theme.WorkspaceFill;
		}
	}
}
