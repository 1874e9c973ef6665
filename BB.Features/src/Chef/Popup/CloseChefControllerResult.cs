/*
 * Close outcome that carries the impression events seen during the visit and an action to run
 * after closing.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.FeaturedSystem.Actions.Model;
using System.Collections.Generic;

namespace BB.Features.Chef.Popup
{
  internal class CloseChefControllerResult : ChefControllerResult
  {
    public readonly IEnumerable<ChefImpressionEventType> ImpressionEvents;
    public readonly ActionModel PostponedActionModel;

    public CloseChefControllerResult(
      IEnumerable<ChefImpressionEventType> impressionEvents,
      ActionModel action)
    {
      this.PostponedActionModel = action;
      this.ImpressionEvents = impressionEvents;
    }

    /// <summary>
    /// True only when the action is not ActionModel.Empty, as happens with a redirect close.
    /// </summary>
    public bool HasPostponedAction => this.PostponedActionModel != ActionModel.Empty;
  }
}
