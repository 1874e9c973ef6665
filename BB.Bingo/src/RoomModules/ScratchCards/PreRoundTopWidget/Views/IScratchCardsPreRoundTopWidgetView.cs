using System;
using BB.Assets;
using BB.Features.ScratchCards.Models;
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.ScratchCards.PreRoundTopWidget.Views
{
    /// <summary>
    /// Pre-round scratch widget showing balance, round progress and rewards. Clicked covers both
    /// the widget and its buy button. DisableWidget makes it inactive.
    /// </summary>
    internal interface IScratchCardsPreRoundTopWidgetView : IContentView, IDisposable
    {
        /// <summary>
        /// Событие на клик по виджету или кнопке покупки скретч карт
        /// </summary>
        event Action Clicked;

        /// <summary>
        /// Компонент вывода таймера на доступность миссий с премией
        /// </summary>
        ITimerCountdownComponent TimerComponent { get; }

        /// <summary>
        /// Компонент для отображения вознаграждения за текущую миссию
        /// </summary>
        IRewardsComponent RoundRewardComponent { get; }

        /// <summary>
        /// Компонент для отображения общего вознаграждения за все миссии
        /// </summary>
        IRewardsComponent FinalRewardComponent { get; }
        
        /// <summary>
        /// Устанавливает текущий баланс
        /// </summary>
        /// <param name="balance">Значение для отображения</param>
        void SetBalance(int balance);
        
        /// <summary>
        /// Устанавливает даннные текущего и макс. раунда
        /// </summary>
        /// <param name="currentRound">Значение текущего раунда</param>
        /// <param name="maxRound">Макс значение раунда</param>
        void SetRoundInfo(int currentRound, int maxRound);
        
        /// <summary>
        /// Устанавливает значение в прогрессбар
        /// </summary>
        /// <param name="value">Значение для отображения</param>
        void SetProgress(int value);

        /// <summary>
        /// Вывод модели для последнего раунда
        /// </summary>
        void ShowLastRound();

        /// <summary>
        /// Вывод всех наград на экран
        /// </summary>
        void ShowFinalRewards();

        /// <summary>
        /// Устанавливает модель для доступной карты на окне
        /// </summary>
        /// <param name="cardType">Тип карты</param>
        void SetAvailableCard(ScratchCardsCardType cardType);

        /// <summary>
        /// Делает виджет неактивным
        /// </summary>
        void DisableWidget();
    }
}
