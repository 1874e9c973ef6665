/*
 * View presenter that adds Start and Stop to SetupView.
 */
namespace BB.Features.Chef.Popup.Common.Presenters
{
	internal interface IChefPresenter<in T> : IChefViewPresenter<T>
	{
		void Start();
		void Stop();
	}
}
