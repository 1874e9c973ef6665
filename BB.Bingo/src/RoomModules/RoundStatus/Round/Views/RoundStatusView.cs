/*
 * Renders the in-round status panel: a bingos-left text node and two state-driven controls, one
 * for the bingo-line pattern and one for the big-win indicator. All three are found by id under
 * the root node at construction. Callers switch states by name, and indicator progress is tracked
 * by a counter that Clear resets.
 */
using BB.Assets;
using BB.Bingo.RoomModules.RoundStatus.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.RoundStatus.Round.Views
{
    class RoundStatusView : UiControl, IRoundStatusView
    {
        private readonly AbstractTextRendererNode _bingosTextNode;
        private readonly IControlComponentHolder _bingoState;
        private readonly IControlComponentHolder _winTypeIndicator;
        /// <summary>
        /// Number used in the next state_N name; starts at 1.
        /// </summary>
        private int _bigWinProgress = 1;

        public RoundStatusView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _bingosTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("bingos_text_tf");
            _bingoState = rootNode.FindByIdAndVerify<IControlComponentHolder>("bingo_patterns");
            _winTypeIndicator = rootNode.FindByIdAndVerify<IControlComponentHolder>("win_type_indicator");
        }

        public void SetBingoPattern(int bingoLines, bool animated = true)
        {
            // For example, 2 lines gives line_2_anim when animated and line_2 otherwise.
            var stateName = animated ? $"line_{bingoLines}_anim" : $"line_{bingoLines}";

            _bingoState.ToState(stateName);
        }

        public void SetBingosLeft(int bingosLeftCount)
        {
            // Singular for any count up to 1, so 0 shows as 0 Bingo and 2 as 2 Bingos.
            var pluralization = bingosLeftCount > 1 ? "Bingos" : "Bingo";
            
            _bingosTextNode.SetText($"{bingosLeftCount} {pluralization}");
        }
        
        public void SetBigWinType(BigWinType bigWinType)
        {
            var state = GetIndicatorState(bigWinType);
            
            _winTypeIndicator.ToState(state);
        }
        
        public void RiseBigWinProgress()
        {
            // The first call moves to state_1, the next to state_2, and so on until Clear.
            _winTypeIndicator.ToState($"state_{_bigWinProgress}");
            
            _bigWinProgress++;
        }
        
        public void Clear()
        {
            _bigWinProgress = 1;
            
            _bingoState.ToState("line_1");
            // The indicator passes through default before settling on none.
            _winTypeIndicator.ToState("default");
            _winTypeIndicator.ToState("none");
        }

        private static string GetIndicatorState(BigWinType bigWinType)
        {
            switch (bigWinType)
            {
                case BigWinType.BigWin:
                    return "big";
                case BigWinType.EpicWin:
                    return "epic";
                case BigWinType.GloriousWin:
                    return "glorious";
                case BigWinType.RoyalWin:
                    return "royal";
                default:
                    // BigWinType.None and any value not listed map to none.
                    return "none";
            }
        }
    }
}
