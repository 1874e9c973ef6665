/*
 * Declares a card panel component that holds item components keyed by int and is set up from a
 * panel config model.
 */
using System.Collections.Generic;
using BB.Bingo.RoomModules.Merge.Common.Models;

namespace BB.Bingo.RoomModules.Merge.Card.Views
{
    internal interface IMergeCardPanelComponent
    {
        Dictionary<int, IMergeCardPanelItemComponent> ItemComponents { get; }
        
        void SetupPanel(MergePanelConfigModel configModel);
    }
}
