/*
 * Contract that, once given a model through chainable WithModel, returns a round's container node
 * and its buttons, one by index or all as an array.
 */
using BB.Slots.Features.PickGames.Common.Models;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Features.PickGames.Common.Views
{
    internal interface IPickGameNodesProvider
    {
        IPickGameNodesProvider WithModel(PickGameModel model);

        ControlNode GetRoundContainer(int roundIndex);
        ButtonNode GetButtonForRound(int roundIndex, int buttonIndex);
        ButtonNode[] GetButtonsForRound(int roundIndex);
    }
}
