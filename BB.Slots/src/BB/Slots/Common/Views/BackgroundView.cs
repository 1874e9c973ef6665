/*
 * Drives the main background sprite states for regular and bonus spins. The state name is a base
 * name, default or bonus, followed by a suffix that depends on jackpot eligibility. Bonus spins
 * also set a separate bonus_states control by bonus type. Each switch is skipped when the node or
 * the state is missing.
 */
using System.Linq;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using BB.Slots.Common.Networking.Dto.Machine;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
    [SlotResource(SlotPackages.Background, "background.object")]
    public class BackgroundView : SlotViewBase, IBackgroundView
    {
        private readonly IControlComponentHolder _mainBg;
        
        public BackgroundView(ContainerNode root, IHierarchicContentManager contentManager) 
            : base(root, contentManager)
        {
            _mainBg = root.FindById<IControlComponentHolder>("bg_main");

            // Every sprite in the loaded scene is stretched to fill the screen.
            foreach (var sprite in root.FindByType<SpriteNode>())
            {
                sprite.WrapToFillScreen();
            }
        }

        public void SwitchToBonusSpins(JackpotEligibility eligibility, int bonusType)
        {
            var bgBonusState = GetEligibilityState("bonus", eligibility);
            
            ToState(_mainBg, bgBonusState);
            
            // Only the first matching bonus_states node is used; bonusType 2 gives state bonus2.
            ToState(Content.FindByTypeAndId<ControlNode>("bonus_states").FirstOrDefault(), $"bonus{bonusType}");
        }
        
        public void SwitchToRegularSpins(JackpotEligibility eligibility)
        {
            var bgMainState = GetEligibilityState("default", eligibility);
            
            ToState(_mainBg, bgMainState);
        }

        private static void ToState(IControlComponentHolder node, string state)
        {
            if (node != null && node.HasState(state))
                node.ToState(state);
        }

        /// <summary>
        /// For example, bonus with SuperJackpots gives bonus_super, default with JackpotEligible
        /// gives default_eligible, and any other eligibility leaves the base name unchanged.
        /// </summary>
        private static string GetEligibilityState(string baseState, JackpotEligibility eligibility)
        {
            switch (eligibility)
            {
                case JackpotEligibility.JackpotEligible:
                    return baseState + "_eligible";
                    
                case JackpotEligibility.SuperJackpots:
                    return baseState + "_super";
                
                default:
                    return baseState;
            }
        }
    }
}
