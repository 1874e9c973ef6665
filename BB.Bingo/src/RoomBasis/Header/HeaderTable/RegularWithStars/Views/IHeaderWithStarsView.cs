/*
 * Header view extended with a stars placeholder and a StarsClicked event.
 */
using System;
using BB.Assets;
using BB.Bingo.RoomBasis.Header.HeaderTable.Common;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.Views;

internal interface IHeaderWithStarsView : IHeaderView {
    event Action StarsClicked;
    ContainerNode StarsPlaceholder { get; }
}
