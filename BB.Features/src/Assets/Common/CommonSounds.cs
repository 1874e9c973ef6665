/*
 * Scene-backed control that holds the UI's sound effects, each a named node in the scene resource,
 * and plays them on request. InitializeComponents finds the nodes by id. The constructor maps each
 * node to the SoundPlayerNode found under it, and every Play method looks up its node in that map
 * and calls Play on the player.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;
using System.Collections.Generic;

namespace BB.Features.Assets.Common
{    
    [SceneResource( "", "sounds.object" )]
    public class CommonSounds : UiControl, ICommonSounds
    {
        public CommonSounds( ContainerNode rootNode, IHierarchicContentManager contentManager ) : base( rootNode, contentManager )
        {
            // This initializer reads the node fields, which only InitializeComponents assigns, so
            // they must already be set here; a null field would make the Dictionary throw on its
            // null key. Each value is the first SoundNode under the node, cast to SoundPlayerNode.
            // A node with no SoundNode throws an index error, and one whose SoundNode is another
            // type throws InvalidCastException.
            _cache = new Dictionary<AbstractNode, SoundPlayerNode>
            {
                { _mc_sfxToggleClickSound, (SoundPlayerNode)_mc_sfxToggleClickSound.FindByType<SoundNode>()[0] },
                { _mc_sfxDaubColorChangeSound, (SoundPlayerNode)_mc_sfxDaubColorChangeSound.FindByType<SoundNode>()[0] },
                { _mc_sfxButtonSound, (SoundPlayerNode)_mc_sfxButtonSound.FindByType<SoundNode>()[0] },
                { _mc_sfxCash, (SoundPlayerNode)_mc_sfxCash.FindByType<SoundNode>()[0] },
                { _mc_sfxTabClickSound, (SoundPlayerNode)_mc_sfxTabClickSound.FindByType<SoundNode>()[0] },
                { _mc_sfxInventoryScroll, (SoundPlayerNode)_mc_sfxInventoryScroll.FindByType<SoundNode>()[0] },
                { _mc_sfxCheckboxClick, (SoundPlayerNode)_mc_sfxCheckboxClick.FindByType<SoundNode>()[0] },
                { _mc_sfxBuyCollection, (SoundPlayerNode)_mc_sfxBuyCollection.FindByType<SoundNode>()[0] },
                { _mc_sfxCheckboxCheck, (SoundPlayerNode)_mc_sfxCheckboxCheck.FindByType<SoundNode>()[0] },
                { _mc_sfxCheckboxUncheck, (SoundPlayerNode)_mc_sfxCheckboxUncheck.FindByType<SoundNode>()[0] },
            };
        }
        
        public void PlayToggleClickSound() => PlaySound( _mc_sfxToggleClickSound );
        public void PlayCheckBoxSound() => PlaySound( _mc_sfxCheckboxClick );
        public void PlayDaubColorChangeSound() => PlaySound( _mc_sfxDaubColorChangeSound );
        public void PlayButtonSound() => PlaySound( _mc_sfxButtonSound );
        public void PlayCashSound() => PlaySound( _mc_sfxCash );
        public void PlayTabClickSound() => PlaySound( _mc_sfxTabClickSound );
        
        /// <summary>
        /// Only the scroll sound is stopped before it is played again. The other methods call Play
        /// alone, so repeated scrolls restart the same player instead of calling Play on it while
        /// it may still be running.
        /// </summary>
        public void PlayScrollSound()
        {
            StopSound( _mc_sfxInventoryScroll );
            PlaySound( _mc_sfxInventoryScroll );
        }
        
        public void PlayBuyCollectionSound() => PlaySound( _mc_sfxBuyCollection );
        /// <summary>
        /// Checking plays the check sound and unchecking plays the uncheck sound. PlayCheckBoxSound
        /// plays a third, separate click sound.
        /// </summary>
        public void HandleCheckboxSound( bool @checked ) => PlaySound( @checked ? _mc_sfxCheckboxCheck : _mc_sfxCheckboxUncheck );

        /// <summary>
        /// All ten nodes are keys in the map, so each Play method's lookup succeeds as long as the
        /// fields still hold the nodes they had at construction.
        /// </summary>
        private void PlaySound( ContainerNode node ) => _cache[node].Player.Play();
        private void StopSound( ContainerNode node ) => _cache[node].Player.Stop();
        
        protected override void InitializeComponents()
        {
            _mc_sfxCheckboxUncheck = _rootNode.FindById<ControlNode>( "mc_sfxCheckboxUncheck" );
            _mc_sfxCheckboxCheck = _rootNode.FindById<ControlNode>( "mc_sfxCheckboxCheck" );
            _mc_sfxCheckboxClick = _rootNode.FindById<ControlNode>( "mc_sfxCheckboxClick" );
            _mc_sfxBuyCollection = _rootNode.FindById<ControlNode>( "mc_sfxBuyCollection" );
            _mc_sfxButtonSound = _rootNode.FindById<ControlNode>( "mc_sfxButtonSound" );
            _mc_sfxCash = _rootNode.FindById<ControlNode>( "mc_sfxCash" );
            _mc_sfxTabClickSound = _rootNode.FindById<ControlNode>( "mc_sfxTabClickSound" );
            _mc_sfxDaubColorChangeSound = _rootNode.FindById<ControlNode>( "mc_sfxDaubColorChangeSound" );
            _mc_sfxInventoryScroll = _rootNode.FindById<ControlNode>( "mc_sfxInventoryScroll" );
            _mc_sfxToggleClickSound = _rootNode.FindById<ControlNode>( "mc_sfxToggleClickSound" );
            base.InitializeComponents();
        }
        
        private readonly Dictionary<AbstractNode, SoundPlayerNode> _cache;

        private ControlNode _mc_sfxCheckboxUncheck;
        private ControlNode _mc_sfxCheckboxCheck;
        private ControlNode _mc_sfxCheckboxClick;
        private ControlNode _mc_sfxBuyCollection;
        private ControlNode _mc_sfxButtonSound;
        private ControlNode _mc_sfxCash;
        private ControlNode _mc_sfxTabClickSound;
        private ControlNode _mc_sfxDaubColorChangeSound;
        private ControlNode _mc_sfxInventoryScroll;
        private ControlNode _mc_sfxToggleClickSound;
    }
}
