/*
 * Holds a renderer stretch mode that can be read and set.
 */
using Monosyne.Renderers;

namespace BB.MonosyneExt.Components
{
	public interface IScaleComponentHolder
	{
		StretchMode StretchMode { get; set; }
	}
}
