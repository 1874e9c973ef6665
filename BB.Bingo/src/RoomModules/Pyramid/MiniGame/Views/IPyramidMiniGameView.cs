using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using Monosyne;
using System;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.Views
{
    /// <summary>
    /// Root view of the pyramid mini-game, holding its sub-components. Floor and tile access is by
    /// index, with floorIndex first and then tileIndex within that floor. It produces a Unit result
    /// as a content view.
    /// </summary>
    internal interface IPyramidMiniGameView : IBingoMiniGameView, IContentViewWithResult<Unit>
    {
        /// <summary>
        /// Событие достижения этажа.
        /// </summary>
        event Action CharacterReachedFloor;

        /// <summary>
        /// Позиция цели анимации полета вознаграждения.
        /// </summary>
        Vector2D RewardTargetPosition { get; }

        /// <summary>
        /// Контейнер вознаграждения.
        /// </summary>
        Monosyne.Scene.V3.ContainerNode RewardContainer { get; }

        /// <summary>
        /// Компонент информационной панели.
        /// </summary>
        IPyramidInfoPanelComponent InfoPanelComponent { get; }

        /// <summary>
        /// Компонент кнопки старта игры.
        /// </summary>
        IPyramidButtonWithTimerComponent StartButtonComponent { get; }

        /// <summary>
        /// Компонент контента выигрыша джекпота.
        /// </summary>
        IPyramidJackpotWinComponent JackpotWinComponent { get; }

        /// <summary>
        /// Компонент контента инкремента джекпота.
        /// </summary>
        IPyramidJackpotIncrementComponent JackpotIncrementComponent { get; }

        /// <summary>
        /// Компонент персонажа.
        /// </summary>
        IPyramidCharacterComponent Character { get; }

        /// <summary>
        /// Возвращает компонент плитки по индексу.
        /// </summary>
        /// <param name="floorIndex">Индекс этажа.</param>
        /// <param name="tileIndex">Индекс плитки.</param>
        IPyramidTileComponent GetTile(int floorIndex, int tileIndex);

        /// <summary>
        /// Возвращает компоненты плиток этажа.
        /// </summary>
        /// <param name="floorIndex">Индекс этажа.</param>
        IReadOnlyList<IPyramidTileComponent> GetFloorTiles(int floorIndex);

        /// <summary>
        /// Переводит плитки этажа в состояние "заблокировано".
        /// </summary>
        /// <param name="floorIndex">Индекс этажа.</param>
        void SetFloorDisabled(int floorIndex);

        /// <summary>
        /// Переводит плитки этажа в состояние "активно".
        /// </summary>
        /// <param name="floorIndex">Индекс этажа.</param>
        void SetFloorActive(int floorIndex);
    }
}
