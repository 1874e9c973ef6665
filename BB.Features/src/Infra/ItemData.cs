/*
 * Pairs a view model with a content view: ItemData holds only the model, and ItemViewData adds the
 * view; both fields are fixed at construction.
 */
using BB.Assets;
using JetBrains.Annotations;

namespace BB.Features.Infra
{
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	public class ItemData<TViewModel> where TViewModel : ViewModelBase
	{
		public readonly TViewModel ViewModel;

		public ItemData(TViewModel viewModel)
		{
			ViewModel = viewModel;
		}
	}

	public class ItemViewData<TViewModel, TView> : ItemData<TViewModel> where TViewModel : ViewModelBase
		where TView : IContentView
	{
		public readonly TView View;

		public ItemViewData(TViewModel viewModel, TView view) : base(viewModel)
		{
			View = view;
		}
	}
}
