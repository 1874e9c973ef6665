/*
 * Map panel view: scroll and switch buttons, the map container, section size, and paired start and
 * end tasks for sunset and sunrise.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Decoration;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.App.Map.Views
{
    public interface IMapPanelView : IContentView, IDecorationView
    {
        event Action ScrollUpClicked;
        event Action ScrollDownClicked;
        event Action SwitchClicked;

        /// <summary>
        /// These three flags are set-only and cannot be read back through this interface.
        /// </summary>
        bool ScrollUpVisible { set; }
        bool ScrollDownVisible { set; }
        bool MapSwitchEnabled { set; }

        ContainerNode MapViewContainer { get; }
        Size SectionSize { get; }

        void SetSlotsSwitchButton();
        void SetBingoSwitchButton();
        void MoveTopScrollArrowLower();

        Task SunsetStartAsync();
        Task SunsetEndAsync();
        Task SunriseStartAsync();
        Task SunriseEndAsync();
    }
}
