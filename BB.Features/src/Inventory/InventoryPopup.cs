/*
 * Binds the inventory popup's scene nodes: five base tab buttons, an album tab with a remotely
 * loaded icon, the background, the spinner area, the friend icon and placeholders that tab
 * controllers fill. Clicks are forwarded as events, and the controller drives visual states
 * through InventoryTab, FriendIconVisible, ShowContent and LockInventory. Content starts hidden;
 * ShowContent later reveals the user or friend layout chosen by WithMode. Token exposes the base
 * close token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BB.Assets;
using BB.Assets.Download;
using BB.Controllers;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Inventory {
    public class InventoryPopup : Popup<Unit>, IInventoryPopup, IContentViewWithResult<Unit>, IContentView, IDisposableOwner {
        private readonly IOverlayFactory _overlayFactory;

        /// <summary>
        /// Several tab values share one button. CityPostcards and CollectionItems both map to
        /// tab_2, and UserAchievements and FriendAchievements both map to tab_5.
        /// </summary>
        private readonly Dictionary<InventoryTab, AbstractButtonNode> _tabTypeToButton;

        private readonly RemoteResourceNode<RemoteResourceContentView> _albumTabContentRemoteNode;

        private readonly AbstractButtonNode[] _baseTabs;

        private readonly ControlNode _tabsHolder;

        private readonly AbstractButtonNode _albumTab;

        private readonly IControlComponentHolder _background;

        private readonly ControlNode _loadingPlaceholder;

        private readonly ContainerNode _iconPlaceholder;

        private readonly IControlComponentHolder _friendIconStates;

        private InventoryMode _mode;

        public CancellationToken Token => base.CloseToken;

        public ContainerNode TabPlaceholder { get; }

        public ContainerNode UserAvatarPlaceholder { get; }

        /// <summary>
        /// Every base tab is reset to "up" before the mapped button becomes "active", so only one
        /// shows as active. The album tab is not reset. A value missing from the map makes the
        /// dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public InventoryTab InventoryTab {
            set {
                AbstractButtonNode[] baseTabs = _baseTabs;
                foreach (AbstractButtonNode tab in baseTabs) {
                    tab.ToState("up");
                }

                _tabTypeToButton[value].ToState("active");
            }
        }

        public bool FriendIconVisible {
            // True plays the "appear" state and false plays "disappear".
            set { _friendIconStates.ToState(value ? "appear" : "disappear"); }
        }

        /// <summary>
        /// Empty initial handlers keep click forwarding from meeting a null event.
        /// </summary>
        public event Action UserInfoClicked = delegate {
        };

        public event Action CityPostcardsClicked = delegate {
        };

        public event Action CustomDaubersClicked = delegate {
        };

        public event Action AvatarFramesClicked = delegate {
        };

        public event Action AchievementsClicked = delegate {
        };

        public event Action AlbumClicked = delegate {
        };

        public InventoryPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IOverlayFactory overlayFactory, IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager) {
            _overlayFactory = overlayFactory;
            _tabsHolder = rootNode.FindByIdAndVerify<ControlNode>("tabs");
            // The ids tab_1 to tab_5 follow the order of _baseTabs and of the mapping below.
            AbstractButtonNode userInfoTab = _tabsHolder.FindByIdAndVerify<AbstractButtonNode>("tab_1");
            AbstractButtonNode cityPostcardsTab = _tabsHolder.FindByIdAndVerify<AbstractButtonNode>("tab_2");
            AbstractButtonNode customDaubersTab = _tabsHolder.FindByIdAndVerify<AbstractButtonNode>("tab_3");
            AbstractButtonNode avatarFramesTab = _tabsHolder.FindByIdAndVerify<AbstractButtonNode>("tab_4");
            AbstractButtonNode achievementsTab = _tabsHolder.FindByIdAndVerify<AbstractButtonNode>("tab_5");
            _baseTabs = new[] {
                userInfoTab,
                cityPostcardsTab,
                customDaubersTab,
                avatarFramesTab,
                achievementsTab
            };
            // Each handler reads the event when clicked, so subscribers added after construction
            // are still reached.
            userInfoTab.Clicked += delegate {
                UserInfoClicked();
            };
            cityPostcardsTab.Clicked += delegate {
                CityPostcardsClicked();
            };
            customDaubersTab.Clicked += delegate {
                CustomDaubersClicked();
            };
            avatarFramesTab.Clicked += delegate {
                AvatarFramesClicked();
            };
            achievementsTab.Clicked += delegate {
                AchievementsClicked();
            };
            _tabTypeToButton = new Dictionary<InventoryTab, AbstractButtonNode> {
                { InventoryTab.UserInfo, userInfoTab },
                { InventoryTab.CityPostcards, cityPostcardsTab },
                { InventoryTab.CollectionItems, cityPostcardsTab },
                { InventoryTab.CustomDaubers, customDaubersTab },
                { InventoryTab.AvatarFrames, avatarFramesTab },
                { InventoryTab.UserAchievements, achievementsTab },
                { InventoryTab.FriendAchievements, achievementsTab }
            };
            _friendIconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("friend_icon");
            _albumTab = _tabsHolder.FindByIdAndVerify<AbstractButtonNode>("album_tab");
            _albumTab.Clicked += delegate {
                AlbumClicked();
            };
            // The remote node sits under the album tab's icon placeholder. Its path stays unset
            // until AddAlbumTab supplies it.
            _albumTabContentRemoteNode = new RemoteResourceNode<RemoteResourceContentView>(base.Game, remoteResourceLoader, true);
            _iconPlaceholder = _albumTab.FindByIdAndVerify<ContainerNode>("icon_placeholder");
            _iconPlaceholder.AddChild(_albumTabContentRemoteNode);
            _background = rootNode.FindByIdAndVerify<IControlComponentHolder>("bg");
            _loadingPlaceholder = rootNode.FindByIdAndVerify<ControlNode>("loading_placeholder");
            TabPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("tab_placeholder");
            UserAvatarPlaceholder = userInfoTab.FindByIdAndVerify<ContainerNode>("avatar_placeholder");
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("close_button"));
            // Hidden from construction, so tabs stay invisible until ShowContent.
            HideContent();
        }

        /// <summary>
        /// Returns this for chaining. Only Friend changes the background to "blue"; User leaves it
        /// unchanged.
        /// </summary>
        public IInventoryPopup WithMode(InventoryMode mode) {
            _mode = mode;
            if (_mode == InventoryMode.Friend) {
                _background.ToState("blue");
            }

            return this;
        }

        /// <summary>
        /// Puts the album tab in the "up" state and sets the remote path of its icon content.
        /// </summary>
        public void AddAlbumTab(string buttonContentPath) {
            _albumTab.ToState("up");
            _albumTabContentRemoteNode.Path = buttonContentPath;
        }

        /// <summary>
        /// The spinner is drawn over the loading placeholder. Disposing the returned object removes
        /// it.
        /// </summary>
        public IDisposable ShowSpinner() {
            return _overlayFactory.ShowSpinner(_loadingPlaceholder);
        }

        public void ShowContent() {
            // Any mode other than User gets the "friend" layout.
            _tabsHolder.ToState(_mode == InventoryMode.User ? "user" : "friend");
        }

        public void HideContent() {
            _tabsHolder.ToState("hide");
        }

        public void LockInventory() {
            _tabsHolder.ToState("locked");
        }

        protected override void OnDispose() {
            // The remote node is detached and its components disposed before base cleanup.
            _iconPlaceholder.RemoveChild(_albumTabContentRemoteNode, ComponentRemoveMode.DisposeComponents);
            base.OnDispose();
        }
    }
}
