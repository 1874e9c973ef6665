/*
 * Cancellable popup base with a Unit result, shared by the plain and from-chest collect popups. It
 * builds ingredient templates and adds or removes tips. It hides the share checkbox through a
 * write-only flag and raises continue events that carry a bool, as well as shown and tip-request
 * events.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.External.Tips.Common;
using Monosyne;

namespace BB.Features.Chef.External.CollectIngredients.Common
{
    internal interface IChefCollectIngredientsPopupBase : IContentViewWithResult<Unit>, ICancallable
    {
        event Action<bool> ContinueButtonClicked;
        event Action Shown;
        event Action TipShowRequested;

        bool ShareCheckBoxHidden { set; }

        void CreateIngredientTemplates(string templatePath, int count);
        void AddTip(IChefTipView tip);
        void RemoveTip(IChefTipView tip);
        Task HideAsync();
    }
}
