/*
 * Immutable pyramid module settings: the skin name and the ShowBcsWidget flag.
 */
using System;

namespace BB.Bingo.RoomModules.Pyramid.Common.Models
{
    internal class PyramidInfoModel
    {
        public readonly String SkinName;
        public readonly bool ShowBcsWidget;

        public PyramidInfoModel(String skinName, bool showBcsWidget)
        {
            SkinName = skinName;
            ShowBcsWidget = showBcsWidget;
        }
    }
}
