/*
 * Paged, cancellable daubers popup that reports colour edits through ColorChanged. It marks the
 * active dauber by a path string, and it can recolour that dauber.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Infra;
using Monosyne;

namespace BB.Features.Passport.Popups.Daubers.Views
{
	public interface ICustomDaubersPopup : IPaginalView, ITableView, IContentViewWithResult<Unit>, ICancallable
	{
		event Action<Color> ColorChanged;

		void SetActiveDauberView(String path);

		void ChangeActiveDauberViewColor(Color color);

		/// <summary>
		/// Shows an overlay and returns an IDisposable for it.
		/// </summary>
		IDisposable ShowOverlay();
	}
}
