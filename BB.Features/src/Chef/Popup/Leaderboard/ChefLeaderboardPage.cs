/*
 * Builds the leaderboard page from its layout tree by looking up placeholders, the state
 * component, the sound holder and the two buttons by id. Controllers fill the tabs, banner,
 * background and class-change placeholders. Show and hide are transitions of the "leaderboard"
 * state component. The close and info buttons re-raise their clicks as page events, and the sound
 * player stays initialized for the page's lifetime.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Popup.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

#nullable enable
namespace BB.Features.Chef.Popup.Leaderboard
{
    internal class ChefLeaderboardPage : ChefPageBase, IChefLeaderboardPage
    {
        private readonly IChefLeaderBoardSoundPlayer _chefLeaderBoardSoundPlayer;
        private readonly IControlComponentHolder _leaderBoardStates;
        private readonly ContainerNode _backgroundPlaceholder;

        /// <summary>
        /// The empty default handlers let the button callbacks invoke these events without a null
        /// check, even when nothing has subscribed.
        /// </summary>
        public event Action
            CloseClicked = () => { },
            InfoClicked = () => { };
        
        public ChefLeaderboardPage(ContainerNode rootNode, IHierarchicContentManager contentManager, IChefLeaderBoardSoundPlayer chefLeaderBoardSoundPlayer) : base
            (
                rootNode,
                contentManager
            )
        {
            _chefLeaderBoardSoundPlayer = chefLeaderBoardSoundPlayer;
            // The sound player is bound to the layout's "sounds" holder here and released in
            // OnDispose, so its use is limited to the page's lifetime.
            _chefLeaderBoardSoundPlayer.Initialize(rootNode.FindByIdAndVerify<IControlComponentHolder>("sounds"));
            
            TabsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("tabs");
            BannerPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("banner_ph");
            ChangeClassPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("class_change_ph");
            _leaderBoardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("leaderboard");
            _backgroundPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("bg_plc");
            
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close").Clicked += () => CloseClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_i").Clicked += () => InfoClicked();
        }

        public ContainerNode TabsPlaceholder { get; }
        public ContainerNode BannerPlaceholder { get; }
        public ContainerNode ChangeClassPlaceholder { get; }

        public Task ShowAsync() => _leaderBoardStates.ToStateAsync("show");
        public Task HideAsync() => _leaderBoardStates.ToStateAsync("hide");

        public void AddBackground(IContentView background) => _backgroundPlaceholder.AddChild(background);

        /// <summary>
        /// The sound player is deinitialized before base disposal, while the page it was bound to
        /// still exists.
        /// </summary>
        protected override void OnDispose()
        {
            _chefLeaderBoardSoundPlayer.Deinitialize();
            base.OnDispose();
        }
    }
}
