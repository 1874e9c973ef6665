/*
 * Wraps an info-panel scene object. The constructor looks up the panel, win meter, description
 * text, eligibility node and reward-icon node by id once, and the setters then change the text or
 * switch those nodes between named states.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using PackageAttributes;
using StateUtils = BB.MonosyneExt.Utils.StateUtils;


namespace BB.Slots.Common.Views.Bottom.V2
{
    [SlotResource( SlotPackages.Main, "custom_info_panel#.object" )]
    public class CustomBottomUiV2InfoPanelView : SlotViewBase, ICustomBottomUiV2InfoPanelView
    {
        private readonly AbstractTextRendererNode _descriptionText;
        private readonly IControlComponentHolder _eligibilityControl;
        private readonly IControlComponentHolder _rewardIcon;

        public CustomBottomUiV2InfoPanelView( ContainerNode root, IHierarchicContentManager contentManager ) : base( root, contentManager )
        {
            PanelControl = root.FindById<IControlComponentHolder>( "info_panel" );
            WinMeter = root.FindById<ContainerNode>( "total_win_meter" );
            _descriptionText = root.FindById<AbstractTextRendererNode>( "tf_info" );
            _eligibilityControl = root.FindById<IControlComponentHolder>( "total_win_meter_eligibility" );
            _rewardIcon = root.FindById<IControlComponentHolder>( "bonus_icon" );
        }

        public IControlComponentHolder PanelControl { get; }
        public ContainerNode WinMeter { get; }


        public void SetDescription( string text )
        {
            _descriptionText.ChangeText( text );
        }

        /// <summary>
        /// Virtual so subclasses can change it; true maps to the show state and false to hide,
        /// applied with ToStateSafe.
        /// </summary>
        public virtual void SetRewardVisibility( bool isVisible )
        {
            _rewardIcon.ToStateSafe( isVisible ? "show" : "hide" );
        }

        public void SetBigWinEligibility( bool isEligible )
        {
            // True selects the eligible state and false the noteligible state, applied with
            // ToState rather than the ToStateSafe used for the reward icon.
            _eligibilityControl.ToState( isEligible ? "eligible" : "noteligible" );
        }
    }
}
