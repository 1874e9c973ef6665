namespace lornerex.App.ReporterEngine {
    /// <summary>Alignment along one axis; Left/Right are the horizontal names of Start/End.</summary>
    public enum Align {
        Start,
        Center,
        End,
        Left = Start,
        Right = End
    }

    public enum LineItemStyle {
        Solid,
        Dotted
    }

    /// <summary>What a text item sizes from its wrapped text.</summary>
    public enum AutoSizeMode {
        None,
        Height,
        HeightAndWidth
    }

    public enum CursorDirection {
        LeftToRight,
        RightToLeft
    }

    public enum PaintTarget {
        Print,
        Preview
    }
}
