/*
 * Receives its view through SetupView. T is contravariant, so a presenter of a base view type also
 * serves derived views.
 */
namespace BB.Features.Chef.Popup.Common.Presenters
{
	internal interface IChefViewPresenter<in T>
	{
		void SetupView(T view);
	}
}
