using System.Collections.Generic;

namespace lornerex.App.UI;

/// <summary>Tile layout of a container: bounds of the tile width the columns are fitted to.</summary>
public class uiLayoutSettings_Tile
{
    public float MinTileWidth { get; set; } = 200;
    public float MaxTileWidth { get; set; } = 300;
}

/// <summary>
/// Grid layout of a container: the column and row definitions, and how the whole grid is aligned
/// in the container when it is smaller.
/// </summary>
public class uiLayoutSettings_Grid
{
    public List<uiGridSizeDefinition> Columns { get; } = new() { new uiGridSizeDefinition() };
    public List<uiGridSizeDefinition> Rows { get; } = new() { new uiGridSizeDefinition() };

    public uiAlign HAlign { get; set; } = uiAlign.Start;
    public uiAlign VAlign { get; set; } = uiAlign.Start;

    /// <summary>Rebuilds all columns and rows with one mode and value each.</summary>
    public void Reset(int cols, int rows, uiSizeMode colMode, uiSizeMode rowMode, float colValue, float rowValue)
    {
        Columns.Clear();
        Rows.Clear();
        for (int i = 0; i < cols; i++) Columns.Add(new uiGridSizeDefinition(colMode, colValue));
        for (int i = 0; i < rows; i++) Rows.Add(new uiGridSizeDefinition(rowMode, rowValue));
    }

    public void Col(int col, uiSizeMode mode, float value = 1f, float min = 0f, float max = float.MaxValue, bool isStretched = false)
        => Set(Columns, col, new uiGridSizeDefinition(mode, value, min, max, isStretched));

    public void Row(int row, uiSizeMode mode, float value = 1f, float min = 0f, float max = float.MaxValue, bool isStretched = false)
        => Set(Rows, row, new uiGridSizeDefinition(mode, value, min, max, isStretched));

    private static void Set(List<uiGridSizeDefinition> list, int index, uiGridSizeDefinition def)
    {
        // A definition past the end adds default ones up to it.
        while (list.Count <= index) list.Add(new uiGridSizeDefinition());
        list[index] = def;
    }
}
