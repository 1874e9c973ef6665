/*
 * Declares the header table view: a sun placeholder, a city title view that can be set and
 * removed, and label setters for each stage of a round, from welcome and round soon through needed
 * users, timer, bingos and balls left to round over.
 */
using BB.Assets;
using BB.Features.Inventory.CityTitle.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.Common;

public interface IHeaderView : IContentView, IDisposableOwner  {
    ContainerNode SunPlaceholder { get; }
    void SetTitleView(ICityTitleView view);
    void RemoveTitleView(ICityTitleView view);
    void SetRoundSoonLabels();
    /// <summary>
    /// The userWaitStartRound flag goes to three setters here: needed users, timer and bingos left.
    /// </summary>
    void SetUserNeededLabels(int neededUsers, bool userWaitStartRound);
    void SetRoundOverLabels();
    void SetTimerLabels(int time, bool userWaitStartRound);
    void SetBingosLeftLabels(int bingosLeft, bool userWaitStartRound);
    void SetBallsLeftLabels(int ballsLeft);
    void SetBallsLeftToNewRoundLabels(int ballsLeft);
    void SetWelcomeLabels(string cityName);
}
