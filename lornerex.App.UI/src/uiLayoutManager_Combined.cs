/*
 * Lays out a container whose children mix layout types. The children are sorted by
 * LayoutBehavior.LayoutType into margin, dock, flow, grid, tile and absolute groups, and each
 * group goes to its own manager. Every manager works over the same full area, and the result is
 * the largest size any group needs on each axis. The grouping is cached in six array fields and
 * rebuilt only when the parent's LayoutState.ChildrenChanged flag is set; Measure and Apply both
 * check that flag and clear it. Groups do not share or split space, so children of different types
 * can overlap.
 */
using System;
using System.Collections.Generic;
using SkiaSharp;

namespace lornerex.App.UI;

class uiLayoutManager_Combined : uiLayoutManager
{
    /// <summary>
    /// One manager instance per layout type; each is created with this object and reused on every
    /// Measure and Apply.
    /// </summary>
    readonly uiLayoutManager_Margin marginManager = new uiLayoutManager_Margin();
    readonly uiLayoutManager_Dock dockManager = new uiLayoutManager_Dock();
    readonly uiLayoutManager_Flow flowManager = new uiLayoutManager_Flow();
    readonly uiLayoutManager_Grid gridManager = new uiLayoutManager_Grid();
    readonly uiLayoutManager_Tile tileManager = new uiLayoutManager_Tile();
    readonly uiLayoutManager_Absolute absoluteManager = new uiLayoutManager_Absolute();

    /// <summary>
    /// Cached groups filled by PrepareLists. A group with no children is stored as null rather than
    /// as an empty array and is passed to its manager as it is.
    /// </summary>
    uiObject[] absoluteObjects;
    uiObject[] marginObjects;
    uiObject[] dockObjects;
    uiObject[] flowObjects;
    uiObject[] gridObjects;
    uiObject[] tileObjects;

    /// <summary>
    /// Rebuilds all six groups from parent.Children, walked in child order, so children keep their
    /// parent order inside each group; the dock and flow managers process them in that order.
    /// </summary>
    void PrepareLists(uiObject parent)
    {
        List<uiObject> absolute = new List<uiObject>();
        List<uiObject> margin = new List<uiObject>();
        List<uiObject> dock = new List<uiObject>();
        List<uiObject> flow = new List<uiObject>();
        List<uiObject> grid = new List<uiObject>();
        List<uiObject> tile = new List<uiObject>();

        // --- distribute children into layout groups ---

        parent.Children.ForEach(o =>
            {
                // Each child goes into exactly one group; the early returns keep it from reaching
                // the later checks.
                if (o.LayoutBehavior.LayoutType == uiLayoutType.Absolute)
                {
                    absolute.Add(o);
                    return;
                }

                if (o.LayoutBehavior.LayoutType == uiLayoutType.Margin)
                {
                    margin.Add(o);
                    return;
                }

                if (o.LayoutBehavior.LayoutType == uiLayoutType.Dock)
                {
                    dock.Add(o);
                    return;
                }

                if (o.LayoutBehavior.LayoutType == uiLayoutType.Flow)
                {
                    flow.Add(o);
                    return;
                }

                if (o.LayoutBehavior.LayoutType == uiLayoutType.Grid)
                {
                    grid.Add(o);
                    return;
                }

                if (o.LayoutBehavior.LayoutType == uiLayoutType.Tile)
                {
                    tile.Add(o);
                    return;
                }

                // A LayoutType outside the six cases aborts the rebuild before any array is
                // replaced. Callers clear ChildrenChanged only after PrepareLists returns, so the
                // next pass tries the rebuild again.
                throw new Exception($"uiLayoutManager_Combined.PrepareLists : unknown LayoutType : {o.LayoutBehavior.LayoutType}");
            }
        );

        // --- convert collections to arrays only if they contain items ---

        if (absolute.Count > 0)
            absoluteObjects = absolute.ToArray();
        else
            absoluteObjects = null;

        if (margin.Count > 0)
            marginObjects = margin.ToArray();
        else
            marginObjects = null;

        if (dock.Count > 0)
            dockObjects = dock.ToArray();
        else
            dockObjects = null;

        if (flow.Count > 0)
            flowObjects = flow.ToArray();
        else
            flowObjects = null;

        if (grid.Count > 0)
            gridObjects = grid.ToArray();
        else
            gridObjects = null;

        if (tile.Count > 0)
            tileObjects = tile.ToArray();
        else
            tileObjects = null;
    }

    /// <summary>
    /// Measures every group against the same available width and height, then combines the results
    /// per axis.
    /// </summary>
    public override uiMeasureResult Measure(
        uiObject parent,
        IEnumerable<uiObject> objects,
        uiLayoutSettings layoutSettings,
        uiSizeConstraint availableWidth,
        uiSizeConstraint availableHeight)
    {
        // Groups are rebuilt only here and in Apply, so a child's LayoutType is read at the moment
        // the flag is set. Clearing the flag lets later passes reuse the cached arrays.
        if (parent.LayoutState.ChildrenChanged)
        {
            PrepareLists(parent);
            parent.LayoutState.ChildrenChanged = false;
        }

        // A null group is passed straight through; the dock and flow managers answer null with a 0
        // x 0 size.
        SKSize marginResult = marginManager.Measure(
            parent,
            marginObjects,
            layoutSettings,
            availableWidth,
            availableHeight);
        SKSize dockResult = dockManager.Measure(
            parent,
            dockObjects,
            layoutSettings,
            availableWidth,
            availableHeight);
        SKSize flowResult = flowManager.Measure(
            parent,
            flowObjects,
            layoutSettings,
            availableWidth,
            availableHeight);
        SKSize gridResult = gridManager.Measure(
            parent,
            gridObjects,
            layoutSettings,
            availableWidth, 
            availableHeight);
        SKSize tileResult = tileManager.Measure(
            parent,
            tileObjects,
            layoutSettings,
            availableWidth,
            availableHeight);
        SKSize absoluteResult = absoluteManager.Measure(
            parent,
            absoluteObjects,
            layoutSettings,
            availableWidth,
            availableHeight);

        // --- aggregate sizes ---

        SKSize result = marginResult;

        // This is a per-axis maximum, not a sum, because all groups occupy the same area. For
        // example, dock 200x50 and flow 120x300 give 200x300.
        if (result.Width < dockResult.Width)
            result.Width = dockResult.Width;
        if (result.Height < dockResult.Height)
            result.Height = dockResult.Height;

        if (result.Width < flowResult.Width)
            result.Width = flowResult.Width;
        if (result.Height < flowResult.Height)
            result.Height = flowResult.Height;

        if (result.Width < gridResult.Width)
            result.Width = gridResult.Width;
        if (result.Height < gridResult.Height)
            result.Height = gridResult.Height;

        if (result.Width < tileResult.Width)
            result.Width = tileResult.Width;
        if (result.Height < tileResult.Height)
            result.Height = tileResult.Height;

        if (result.Width < absoluteResult.Width)
            result.Width = absoluteResult.Width;
        if (result.Height < absoluteResult.Height)
            result.Height = absoluteResult.Height;

        return result;
    }

    /// <summary>
    /// Places every group at the same offset within the same width and height, then combines the
    /// reported sizes the same way Measure does.
    /// </summary>
    public override uiMeasureResult Apply(
        uiObject parent,
        IEnumerable<uiObject> objects,
        uiLayoutSettings layoutSettings,
        float offsetX,
        float offsetY,
        float width,
        float height)
    {
        // Same check as in Measure, so Apply also works on current groups when it is the first
        // call after the children changed.
        if (parent.LayoutState.ChildrenChanged)
        {
            PrepareLists(parent);
            parent.LayoutState.ChildrenChanged = false;
        }

        // Every manager receives the same unchanged offset and size, and each one positions only
        // the children of its own group.
        uiMeasureResult marginResult = marginManager.Apply(
            parent,
            marginObjects,
            layoutSettings,
            offsetX,
            offsetY,
            width,
            height);
        uiMeasureResult dockResult = dockManager.Apply(
            parent,
            dockObjects,
            layoutSettings,
            offsetX,
            offsetY,
            width,
            height);
        uiMeasureResult flowResult = flowManager.Apply(
            parent,
            flowObjects,
            layoutSettings,
            offsetX,
            offsetY,
            width, 
            height);
        uiMeasureResult gridResult = gridManager.Apply(
            parent,
            gridObjects,
            layoutSettings,
            offsetX,
            offsetY,
            width, 
            height);
        uiMeasureResult tileResult = tileManager.Apply(
            parent,
            tileObjects,
            layoutSettings,
            offsetX,
            offsetY,
            width,
            height);
        uiMeasureResult absoluteResult = absoluteManager.Apply(
            parent,
            absoluteObjects,
            layoutSettings,
            offsetX,
            offsetY,
            width,
            height);

        // --- aggregate sizes ---

        SKSize result = marginResult;

        if (result.Width < dockResult.Width)
            result.Width = dockResult.Width;
        if (result.Height < dockResult.Height)
            result.Height = dockResult.Height;

        if (result.Width < flowResult.Width)
            result.Width = flowResult.Width;
        if (result.Height < flowResult.Height)
            result.Height = flowResult.Height;

        if (result.Width < gridResult.Width)
            result.Width = gridResult.Width;
        if (result.Height < gridResult.Height)
            result.Height = gridResult.Height;

        if (result.Width < tileResult.Width)
            result.Width = tileResult.Width;
        if (result.Height < tileResult.Height)
            result.Height = tileResult.Height;

        if (result.Width < absoluteResult.Width)
            result.Width = absoluteResult.Width;
        if (result.Height < absoluteResult.Height)
            result.Height = absoluteResult.Height;

        return result;
    }
}
