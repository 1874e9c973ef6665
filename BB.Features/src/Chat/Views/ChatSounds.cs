/*
 * Wraps the two chat sound nodes: BuySound plays the click and the cash sound together.
 */
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using PackageAttributes;

namespace BB.Features.Chat.Views
{
    [SceneResource("external/features/chat/chat", "sound.object")]
    internal class ChatSounds : UiControl, IChatSounds 
	{
		private SoundNode _mc_sfxButtonSound;
		
		private SoundNode _mc_sfxCash;
		
		public ChatSounds(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
		}

	    public void ClickSound()
	    {
	        _mc_sfxButtonSound.Play();
	    }

	    public void BuySound()
	    {
	        ClickSound();
	        _mc_sfxCash.Play();
	    }

        /// <summary>
        /// Both nodes are looked up by id before base initialization. Neither play method works
        /// until this has run.
        /// </summary>
        protected override void InitializeComponents()
	    {
	        _mc_sfxButtonSound = _rootNode.FindById<SoundNode>("mc_sfxButtonSound");
	        _mc_sfxCash = _rootNode.FindById<SoundNode>("mc_sfxCash");
	        base.InitializeComponents();
	    }
	}
}
