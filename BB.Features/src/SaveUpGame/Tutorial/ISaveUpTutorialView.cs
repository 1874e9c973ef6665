using BB.Assets;

namespace BB.Features.SaveUpGame.Tutorial
{
	/// <summary>
	/// Tutorial overlay view of a save-up game; the tutorial controller adds it to its canvas and
	/// disposes of it when the tutorial ends.
	/// </summary>
	public interface ISaveUpTutorialView : IContentView
	{
	}
}
