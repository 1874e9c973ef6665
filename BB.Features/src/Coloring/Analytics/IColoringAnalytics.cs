/*
 * Reports coloring-game analytics events. Shares are keyed by coloring and drawing ids, and editor
 * shares are kept apart from popup shares. It also covers undo and redo clicks, friend galleries,
 * opening and closing the game, pack opens and popup show results.
 */
using BB.Commands;
using BB.Features.SaveUpGame;

namespace BB.Features.Coloring.Analytics;

internal interface IColoringAnalytics
{
	void ReportShareFromEditor(int coloringId, int drawingId);

	void ReportShareFromPopup(int coloringId, int drawingId);

	void ReportClickOnUndo();

	void ReportClickOnRedo();

	void ReportOpenFriendGallery(string friendId);

	void ReportOpenGame(SaveUpGameSource source);

	void ReportCloseGame();

	void ReportBuyablePackOpened(int coloringId, int packId);

	void Report(ShowResult<Monosyne.Unit> showResult);
}
