/*
 * Container node presenter that also receives a model through SetData.
 */
#nullable enable

using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.Presenters
{
	internal interface IChefDataViewPresenter<in TModel> : IChefViewPresenter<ContainerNode>
	{
		void SetData(TModel model);
	}
}
