namespace BB.Slots.Common.Reels
{
	/// <summary>
	/// A part of an apparatus (reels, symbols, spin, ...), kept by the apparatus under its unit type.
	/// </summary>
	public interface IApparatusUnit
	{
	}
}
