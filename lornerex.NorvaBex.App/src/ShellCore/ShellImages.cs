/*
 * Holds a fixed set of bitmap resources as static readonly fields. Each one is created once, when
 * the class is first used, and every screen that reads it shares that instance. Each resource's
 * file name is its own field name plus ".png", built through nameof, so renaming a field changes
 * the file it refers to. Every entry is 24 by 24 except one, which is 512 by 128.
 */
using lornerex.App.UI;

namespace ShellCore;

/// <summary>Images of the obfuscated screens (the art does not ship: blank placeholders unless embedded).</summary>
internal static class ShellImages
{
	/// <summary>
	/// nameof turns the field name into the file name, so this field looks for its own name
	/// followed by .png. Keep field names and resource names in step.
	/// </summary>
	public static readonly RES_BITMAP 쮄 = new RES_BITMAP_Placeholder(nameof(쮄) + ".png", 24, 24);
	public static readonly RES_BITMAP 쮅 = new RES_BITMAP_Placeholder(nameof(쮅) + ".png", 24, 24);
	public static readonly RES_BITMAP 쮗 = new RES_BITMAP_Placeholder(nameof(쮗) + ".png", 24, 24);
	public static readonly RES_BITMAP 쮜 = new RES_BITMAP_Placeholder(nameof(쮜) + ".png", 24, 24);
	public static readonly RES_BITMAP 쮝 = new RES_BITMAP_Placeholder(nameof(쮝) + ".png", 24, 24);
	public static readonly RES_BITMAP 쮢 = new RES_BITMAP_Placeholder(nameof(쮢) + ".png", 24, 24);
	public static readonly RES_BITMAP 쮣 = new RES_BITMAP_Placeholder(nameof(쮣) + ".png", 24, 24);
	public static readonly RES_BITMAP 쮩 = new RES_BITMAP_Placeholder(nameof(쮩) + ".png", 24, 24);
	public static readonly RES_BITMAP 쮫 = new RES_BITMAP_Placeholder(nameof(쮫) + ".png", 24, 24);
	public static readonly RES_BITMAP 쮯 = new RES_BITMAP_Placeholder(nameof(쮯) + ".png", 24, 24);
	public static readonly RES_BITMAP 쮲 = new RES_BITMAP_Placeholder(nameof(쮲) + ".png", 24, 24);
	public static readonly RES_BITMAP 쮹 = new RES_BITMAP_Placeholder(nameof(쮹) + ".png", 24, 24);
	public static readonly RES_BITMAP 쮺 = new RES_BITMAP_Placeholder(nameof(쮺) + ".png", 24, 24);
	public static readonly RES_BITMAP 쮻 = new RES_BITMAP_Placeholder(nameof(쮻) + ".png", 24, 24);
	public static readonly RES_BITMAP 쯀 = new RES_BITMAP_Placeholder(nameof(쯀) + ".png", 24, 24);
	public static readonly RES_BITMAP 쯎 = new RES_BITMAP_Placeholder(nameof(쯎) + ".png", 24, 24);
	public static readonly RES_BITMAP 쯏 = new RES_BITMAP_Placeholder(nameof(쯏) + ".png", 24, 24);
	public static readonly RES_BITMAP 쯑 = new RES_BITMAP_Placeholder(nameof(쯑) + ".png", 24, 24);
	/// <summary>
	/// This is the only entry that is not square: 512 wide by 128 high, where every other field
	/// here is 24 by 24.
	/// </summary>
	public static readonly RES_BITMAP 쯚 = new RES_BITMAP_Placeholder(nameof(쯚) + ".png", 512, 128);
	public static readonly RES_BITMAP 쯛 = new RES_BITMAP_Placeholder(nameof(쯛) + ".png", 24, 24);
	public static readonly RES_BITMAP 쯞 = new RES_BITMAP_Placeholder(nameof(쯞) + ".png", 24, 24);
	public static readonly RES_BITMAP 쯣 = new RES_BITMAP_Placeholder(nameof(쯣) + ".png", 24, 24);
	public static readonly RES_BITMAP 쯫 = new RES_BITMAP_Placeholder(nameof(쯫) + ".png", 24, 24);
	public static readonly RES_BITMAP 쯬 = new RES_BITMAP_Placeholder(nameof(쯬) + ".png", 24, 24);
	public static readonly RES_BITMAP 쯰 = new RES_BITMAP_Placeholder(nameof(쯰) + ".png", 24, 24);
	public static readonly RES_BITMAP 쯶 = new RES_BITMAP_Placeholder(nameof(쯶) + ".png", 24, 24);
	public static readonly RES_BITMAP 쯸 = new RES_BITMAP_Placeholder(nameof(쯸) + ".png", 24, 24);
	/// <summary>
	/// A new entry follows the same pattern: its own name, the .png suffix and an explicit width
	/// and height.
	/// </summary>
	public static readonly RES_BITMAP 찀 = new RES_BITMAP_Placeholder(nameof(찀) + ".png", 24, 24);
}
