using BB.Assets;
using Monosyne;

namespace BB.Features.MetaChallenge.Common.Views
{
	/// <summary>
	/// Rules of the meta challenge, closed by its close or play button.
	/// </summary>
	public interface IMetaChallengeRulesPopup : IContentViewWithResult<Unit>
	{
	}
}
