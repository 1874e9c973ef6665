namespace BB.Features.FeaturedSystem.Actions.Handler
{
	/// <summary>
	/// What happens to the popup that launched a link action.
	/// </summary>
	public enum LinkActionParentPopupBehavior
	{
		Nothing,
		Close,
		Interrupt,
		/// <summary>The parent popup is cancelled; the action's task runs like Nothing's.</summary>
		Cancel
	}
}
