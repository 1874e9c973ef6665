/*
 * Holds an untyped UI engine object that callers set and read.
 */
namespace lornerex.App;

public class bbUI
{
    public object? Engine { get; set; }
}
