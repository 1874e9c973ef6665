/*
 * Holds a control's layout choices, the per-control layout cache and the contract that layout
 * managers implement. uiLayoutState remembers the offset and size of the last layout pass, so a
 * caller can skip relayout while IsUpToDate holds. uiLayoutManager splits the work into Measure,
 * which sizes children against constraints, and Apply, which places them in a concrete rectangle.
 */
using System.Collections.Generic;

namespace lornerex.App.UI
{
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    public class uiLayoutBehavior
    {
        private uiDock dock = uiDock.Top;

        public uiLayoutType LayoutType { get; set; }      
        public uiDock Dock
        {
            get => dock;
            set
            {
                // Assigning Dock also switches LayoutType to Dock, so a later LayoutType
                // assignment overrides it, while setting Dock last wins.
                dock = value;
                LayoutType = uiLayoutType.Dock;
            }
        }

        public uiAlign HAlign { get; set; }
        public uiAlign VAlign { get; set; }

        public float AbsoluteX { get; set; }
        public float AbsoluteY { get; set; }

        public uiLayoutBehaviow_Flow Flow { get; } = new uiLayoutBehaviow_Flow();
        public uiLayoutBehavior_Grid Grid { get; } = new uiLayoutBehavior_Grid();

    }
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    public class uiLayoutSettings
    {
        public uiLayoutSettings_Grid Grid { get; } = new uiLayoutSettings_Grid();
        public uiLayoutSettings_Tile Tile { get; } = new uiLayoutSettings_Tile();
    }
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    public class uiLayoutState
    {
        /// <summary>
        /// Starts true, and the stored values start at -1, so IsUpToDate is false until the first
        /// Update.
        /// </summary>
        public bool InvalidateRequest { get; set; } = true; 

        private float lastOffsetX = -1;
        private float lastOffsetY = -1;
        
        private float lastWidth = -1;
        private float lastHeight = -1;

        private bool childrenChanged;
        public uiMeasureResult LastMeasureResult;
        public uiMeasureResult ContentMeasureResult { get; private set; }

        public bool ChildrenChanged
        {
            get => childrenChanged;
            set
            {
                // Setting true also raises InvalidateRequest; setting false leaves
                // InvalidateRequest unchanged, and Update does not reset this flag.
                if (value) InvalidateRequest = true;
                childrenChanged = value;
            }
        }

        public void Update(float offsetX, float offsetY, float lastWidth, float lastHeight, uiMeasureResult contentMeasureResult)
        {
            // Clears only InvalidateRequest; the stored offset and size become what IsUpToDate
            // compares against.
            InvalidateRequest = false;

            this.lastOffsetX = offsetX;
            this.lastOffsetY = offsetY;
            this.lastWidth = lastWidth;
            this.lastHeight = lastHeight;
            ContentMeasureResult = contentMeasureResult;
        }

        public bool IsUpToDate(float offsetX, float offsetY, float lastWidth, float lastHeight)
        {

            // Uses exact float equality, so any change of offset or size, however small, counts as
            // stale.
            return !InvalidateRequest && (offsetX == lastOffsetX) && (offsetY == lastOffsetY) && (lastWidth == this.lastWidth) && (lastHeight == this.lastHeight);
        }






    }
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    public abstract class uiLayoutManager
    {
        /// <summary>
        /// Measure receives constraints that may be auto, while Apply receives the final offset and
        /// size; the tile manager computes positions in both but places children only in Apply.
        /// </summary>
        public abstract uiMeasureResult Measure(uiObject parent,
                                             IEnumerable<uiObject> objects,
                                             uiLayoutSettings layoutSettings,
                                             uiSizeConstraint availableWidth,
                                             uiSizeConstraint availableHeight);

        public abstract uiMeasureResult Apply(uiObject parent,
                                              IEnumerable<uiObject> objects,
                                              uiLayoutSettings layoutSettings,
                                              float offsetX,
                                              float offsetY,
                                              float width,
                                              float height);

    }
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
}
