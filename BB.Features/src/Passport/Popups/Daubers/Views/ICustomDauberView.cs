/*
 * Content view whose Color can be read and replaced.
 */
using Monosyne;
using BB.Assets;

namespace BB.Features.Passport.Popups.Daubers.Views
{
	public interface ICustomDauberView : IContentView
	{
		Color Color { get; set; }
	}
}
