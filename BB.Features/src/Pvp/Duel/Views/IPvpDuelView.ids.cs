/*
 * Layout node ids for the duel screen, kept as string constants beside IPvpDuelView, whose
 * GetNode<T> looks nodes up by a string id.
 */
using System;

namespace BB.Features.Pvp.Duel.Views
{
    /// <summary>
    /// These are compile-time constants. If a node is renamed in the layout, the matching value
    /// here must change too, because the compiler cannot detect a mismatch between a constant and
    /// the layout. String and string name the same type.
    /// </summary>
    internal static class PvpDuelLayoutIds
    {
        public const String OpponentCardContainer = "opponent_card_cont";
        public const String UserCardContainer = "player_card_cont";
        public const String CardPlaceholder = "card_ph";
        public const String BingoButtonPlaceholder = "bingo_btn_ph";
        public const String CardAnimationsPlaceholder = "bingo_ph";
        public const String SquaresAnimationsPlaceholder = "grid_cells";
        public const String BallPanelPlaceholder = "ball_caller_ph";
        public const String UserPowerupsContainer = "player_pus_cont";
        public const String OpponentPowerupsContainer = "opponent_pus_cont";
        public const String PowerupAnimationsPlaceholder = "powerup_ph";
        public const String UserChatContainer = "player_chat_cont";
        public const String OpponentChatContainer = "opponent_chat_cont";
    }
}
