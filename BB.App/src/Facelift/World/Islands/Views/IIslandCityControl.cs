/*
 * Declares the control for one island city: Clicked carries an int, setters switch it between
 * locked, unlocked and disabled, and highlight, stars, padlock and unlock key each get display
 * methods. Most effects come in both an awaitable Async form and an immediate one, and position
 * helpers return Vector2D points for a given IContentView, used with float durations to move keys
 * and stars.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.World.Islands.Views
{
    public interface IIslandCityControl
    {
        event Action<int> Clicked;
        AbstractNode FocusNode { get; }
        
        void SetLocked();
        void SetUnlocked();
        void SetDisabled();
        
        void ShowHighlight();
        void DisableHighlight();
        void SetStarsAmount(int amount);

        void ShowUnlockKey();
        void HideUnlockKey();
        
        Task ShowStarAppearanceAsync(int index);
        Task ShowPadlockAppearanceAsync();
        Task WaitForReadyToUnlockAsync();
        Task WaitForStarsAmountAsync(int amount);

        void ShowReadyToUnlock();
        void ShowStarAppearance(int index);
        void ShowPadlockAppearance();
        
        /// <summary>
        /// Both MoveKeyAsync and MoveStarAsync take an offset vector rather than a destination
        /// point.
        /// </summary>
        Task MoveKeyAsync(Vector2D offset);

        void ShowUnlockKeyAppearance();

        void HideHighlight();

        Task ShowReadyToUnlockAsync();
        
        Vector2D GetKeyOrigin(IContentView view);
        Vector2D GetKeyDestination(IContentView view);
        float GetKeyMoveDuration();

        Vector2D GetStarPlaceholderPosition(int index, IContentView view);
        
        Task MoveStarAsync(int index, Vector2D offset);
    }
}
