/*
 * Drives the left and right arrows of the rules popup. A click asks for the page one below or one
 * above the page last passed to SetActivePage. SetActivePage hides the left arrow on the lowest
 * page and the right arrow on the highest. With ids 1 to 3, page 1 shows only the right arrow,
 * page 2 shows both, and page 3 shows only the left arrow.
 */
using Monosyne.Scene.V3;
using System;
using static BB.MonosyneExt.NodeExtensions;

namespace BB.Features.Pvp.Rules
{
    internal class PvpArrowButtonsNavigationComponent : IPvpPagesNavigationComponent
    {
        private readonly IPvpArrowButtonComponent _leftArrowButton;
        private readonly IPvpArrowButtonComponent _rightArrowButton;

        private readonly int _minPageId;
        private readonly int _maxPageId;
        
        /// <summary>
        /// Stays 0 until SetActivePage is first called, so a click before then requests -1 or 1.
        /// </summary>
        private int _currentPageId;

        public event Action<int> PageRequested = a => { };

        public PvpArrowButtonsNavigationComponent(ContainerNode rootNode, int minPageId, int maxPageId)
        {
            _minPageId = minPageId;
            _maxPageId = maxPageId;
            
            var leftArrowNode = rootNode.FindByIdAndVerify<ContainerNode>("left");
            var rightArrowNode = rootNode.FindByIdAndVerify<ContainerNode>("right");
            
            _leftArrowButton  = new PvpArrowButtonComponent(leftArrowNode);
            _rightArrowButton = new PvpArrowButtonComponent(rightArrowNode);

            // Requests are not clamped. The popup's handler drops ids that have no page, so a gap
            // in the page numbers stops the arrows at that gap.
            _leftArrowButton.Clicked += () => PageRequested(_currentPageId - 1);
            _rightArrowButton.Clicked += () => PageRequested(_currentPageId + 1);
        }

        public void SetActivePage(int pageId)
        {
            _currentPageId = pageId;
            _leftArrowButton.SetVisibility(pageId > _minPageId);
            _rightArrowButton.SetVisibility(pageId < _maxPageId);
        }
    }
}
