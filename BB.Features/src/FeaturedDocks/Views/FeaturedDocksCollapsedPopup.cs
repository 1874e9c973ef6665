/*
 * Binds a scene of four dock buttons and two top item slots, looked up by id, and wraps each in an
 * icon component made by the injected factory. The callbacks given to each component move its
 * nodes into appear, disappear and background states. Callers choose how many docks and top items
 * show with SetItems and ShowTopItems, move the dock strip between unlocking, show and hidden
 * states with the async methods, and pass a decoration path to a remote resource node placed in
 * the decoration placeholder. The close button ends the popup with Unit.Nothing, and the popup
 * removes itself from the navigation stack when showing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Controllers;
using BB.Features.Decoration;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using Monosyne;
using PackageAttributes;

namespace BB.Features.FeaturedDocks.Views
{
    [SceneResource("builtin/hud/featured_menu", "featured_panel@.object")]
    public class FeaturedDocksCollapsedPopup : Popup<Unit>, IFeaturedDocksCollapsedPopup
    {
        /// <summary>
        /// Used only in OnShowing, to unregister this popup.
        /// </summary>
        private readonly NavigationStack _navigationStack;
        /// <summary>
        /// Created in the constructor and added as a child of the decoration placeholder;
        /// SetDecoration only changes its Path.
        /// </summary>
        private readonly RemoteResourceNode<RemoteResourceContentView> _decorationRemoteNode;
        /// <summary>
        /// Holds top_item_0 then top_item_1, so index i in ShowTopItems is slot i, in the same
        /// order as TopIconComponents.
        /// </summary>
        private readonly BoundsLayoutElementNode[] _topIconLayoutElements;
        /// <summary>
        /// State holder for the whole dock strip, driven by the unlocking, show and hidden methods
        /// below.
        /// </summary>
        private readonly IControlComponentHolder _fdStates;
        /// <summary>
        /// Background whose state names the number of visible docks (bg_1_items to bg_4_items);
        /// SetItems(0) leaves it in whatever state it had.
        /// </summary>
        private readonly IControlComponentHolder _bg;
        
        /// <summary>
        /// Each dock button has the id btn_0 inside its own container btn_N_cont, so it is looked
        /// up within that container rather than from the root.
        /// </summary>
        private readonly AbstractButtonNode _btn0ContBtn0;
        private readonly AbstractButtonNode _btn1ContBtn0;
        private readonly AbstractButtonNode _btn2ContBtn0;
        private readonly AbstractButtonNode _btn3ContBtn0;
        /// <summary>
        /// The two top item buttons are enabled and disabled together by ShowTopItems and
        /// HideTopItems.
        /// </summary>
        private readonly AbstractButtonNode _topItem1BtnTopItemContBtnTopItem;
        private readonly AbstractButtonNode _topItem0BtnTopItemContBtnTopItem;

        /// <summary>
        /// Ids such as btn_0, bg, icon_placeholder and banner_placeholder repeat under each
        /// container, so each lookup is scoped: the container first, then its children.
        /// </summary>
        public FeaturedDocksCollapsedPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, NavigationStack navigationStack, IRemoteResourceLoader remoteResourceLoader, IUiFactory uiFactory,  Func<DockIconComponentParameters, IFeaturedDockIconComponent> iconComponentFactory) : base(rootNode, contentManager)
        {
            rootNode.Id = "featured_collapsed_popup";
            
            _navigationStack = navigationStack;
            
            _fdStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("fd_states");
            
            var btn0Cont = rootNode.FindByIdAndVerify<ControlNode>("btn_0_cont");
            var btn1Cont = rootNode.FindByIdAndVerify<ControlNode>("btn_1_cont");
            var btn2Cont = rootNode.FindByIdAndVerify<ControlNode>("btn_2_cont");
            var btn3Cont = rootNode.FindByIdAndVerify<ControlNode>("btn_3_cont");
            
            var topItem1Cont = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("top_item_1");
            var topItem0Cont = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("top_item_0");
            
            var decorationPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("decoration_placeholder");
            var btnClosed = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_closed");

            _bg = rootNode.FindByIdAndVerify<IControlComponentHolder>("bg");
            
            // All four calls search for the same id btn_0; only the container they are called on
            // tells them apart.
            _btn0ContBtn0 = btn0Cont.FindByIdAndVerify<AbstractButtonNode>("btn_0");
            _btn1ContBtn0 = btn1Cont.FindByIdAndVerify<AbstractButtonNode>("btn_0");
            _btn2ContBtn0 = btn2Cont.FindByIdAndVerify<AbstractButtonNode>("btn_0");
            _btn3ContBtn0 = btn3Cont.FindByIdAndVerify<AbstractButtonNode>("btn_0");

            var btn0Banner = btn0Cont.FindByIdAndVerify<ContainerNode>("banner_placeholder");
            var btn1Banner = btn1Cont.FindByIdAndVerify<ContainerNode>("banner_placeholder");
            var btn2Banner = btn2Cont.FindByIdAndVerify<ContainerNode>("banner_placeholder");
            var btn3Banner = btn3Cont.FindByIdAndVerify<ContainerNode>("banner_placeholder");
            
            var topItem1BtnTopItemCont = topItem1Cont.FindByIdAndVerify<ControlNode>("btn_top_item_cont");
            var topItem0BtnTopItemCont = topItem0Cont.FindByIdAndVerify<ControlNode>("btn_top_item_cont");
            
            // A bg inside each button, separate from the popup's own _bg, which is set to show_bg
            // when that dock's icon begins to appear.
            var btn0ContBtn0Bg = _btn0ContBtn0.FindByIdAndVerify<IControlComponentHolder>("bg");
            var btn1ContBtn0Bg = _btn1ContBtn0.FindByIdAndVerify<IControlComponentHolder>("bg");
            var btn2ContBtn0Bg = _btn2ContBtn0.FindByIdAndVerify<IControlComponentHolder>("bg");
            var btn3ContBtn0Bg = _btn3ContBtn0.FindByIdAndVerify<IControlComponentHolder>("bg");

            var icon0Placeholder = _btn0ContBtn0.FindByIdAndVerify<ContainerNode>("icon_placeholder");
            var icon1Placeholder = _btn1ContBtn0.FindByIdAndVerify<ContainerNode>("icon_placeholder");
            var icon2Placeholder = _btn2ContBtn0.FindByIdAndVerify<ContainerNode>("icon_placeholder");
            var icon3Placeholder = _btn3ContBtn0.FindByIdAndVerify<ContainerNode>("icon_placeholder");

            _topItem1BtnTopItemContBtnTopItem = topItem1BtnTopItemCont.FindByIdAndVerify<AbstractButtonNode>("btn_top_item");
            _topItem0BtnTopItemContBtnTopItem = topItem0BtnTopItemCont.FindByIdAndVerify<AbstractButtonNode>("btn_top_item");
            
            var topItem1Icon0Placeholder = _topItem1BtnTopItemContBtnTopItem.FindByIdAndVerify<ContainerNode>("icon_placeholder");
            var topItem0Icon0Placeholder = _topItem0BtnTopItemContBtnTopItem.FindByIdAndVerify<ContainerNode>("icon_placeholder");
            
            // Order must match TopIconComponents below, where index 0 is built on top_item_0.
            _topIconLayoutElements = new[] {topItem0Cont, topItem1Cont};

            // Top item icons have no appear-begin step and no banner placeholder. Their appear and
            // disappear end callbacks switch the btn_top_item_cont holding the button, not the
            // slot itself, whose visibility ShowTopItems controls.
            TopIconComponents = new[]
            {
                iconComponentFactory(new DockIconComponentParameters
                (
                    iconPlaceholder: topItem0Icon0Placeholder,
                    
                    onIconAppearBegin: null,
                    onIconAppearEnd: () =>
                    {
                        topItem0BtnTopItemCont.ToState("appear");
                    },
                    onIconDisappearEnd: () =>
                    {
                        topItem0BtnTopItemCont.ToState("disappear");
                    },
                    bannerPlaceholder: null,
                    
                    buttonNode: _topItem0BtnTopItemContBtnTopItem
                )),
                iconComponentFactory(new DockIconComponentParameters
                (
                    iconPlaceholder: topItem1Icon0Placeholder,
                    
                    onIconAppearBegin: null,
                    onIconAppearEnd: () =>
                    {
                        topItem1BtnTopItemCont.ToState("appear");
                    },
                    onIconDisappearEnd: () =>
                    {
                        topItem1BtnTopItemCont.ToState("disappear");
                    },
                    bannerPlaceholder: null,
                    
                    buttonNode: _topItem1BtnTopItemContBtnTopItem
                ))
            };
            
            // Each dock icon gets a new banner view from uiFactory.Create<IBannerView>(true)
            // through WithBannerView. Appear-begin shows the button's own background, while appear
            // and disappear end switch the outer btn_N_cont container.
            IconComponents = new[]
            {
                iconComponentFactory(new DockIconComponentParameters
                (
                    iconPlaceholder: icon0Placeholder,
                    
                    onIconAppearBegin: () =>
                    {
                        btn0ContBtn0Bg.ToState("show_bg");
                    },
                    onIconAppearEnd: () =>
                    {
                        btn0Cont.ToState("appear");
                    },
                    onIconDisappearEnd: () =>
                    {
                        btn0Cont.ToState("disappear");
                    },
                    bannerPlaceholder: btn0Banner,
                    
                    buttonNode: _btn0ContBtn0
                )).WithBannerView(uiFactory.Create<IBannerView>(true)),
                
                iconComponentFactory(new DockIconComponentParameters
                (
                    iconPlaceholder: icon1Placeholder,
                    
                    onIconAppearBegin: () =>
                    {
                        btn1ContBtn0Bg.ToState("show_bg");
                    },
                    onIconAppearEnd: () =>
                    {
                        btn1Cont.ToState("appear");
                    },
                    onIconDisappearEnd: () =>
                    {
                        btn1Cont.ToState("disappear");
                    },
                    bannerPlaceholder: btn1Banner,
                    
                    buttonNode: _btn1ContBtn0
                )).WithBannerView(uiFactory.Create<IBannerView>(true)),
                
                iconComponentFactory(new DockIconComponentParameters
                (
                    iconPlaceholder: icon2Placeholder,
                    
                    onIconAppearBegin: () =>
                    {
                        btn2ContBtn0Bg.ToState("show_bg");
                    },
                    onIconAppearEnd: () =>
                    {
                        btn2Cont.ToState("appear");
                    },
                    onIconDisappearEnd: () =>
                    {
                        btn2Cont.ToState("disappear");
                    },
                    bannerPlaceholder: btn2Banner,
                    
                    buttonNode: _btn2ContBtn0
                )).WithBannerView(uiFactory.Create<IBannerView>(true)),
                
                iconComponentFactory(new DockIconComponentParameters
                (
                    iconPlaceholder: icon3Placeholder,
                    
                    onIconAppearBegin: () =>
                    {
                        btn3ContBtn0Bg.ToState("show_bg");
                    },
                    onIconAppearEnd: () =>
                    {
                        btn3Cont.ToState("appear");
                    },
                    onIconDisappearEnd: () =>
                    {
                        btn3Cont.ToState("disappear");
                    },
                    bannerPlaceholder: btn3Banner,
                    
                    buttonNode: _btn3ContBtn0
                )).WithBannerView(uiFactory.Create<IBannerView>(true))
            };
            
            // Closing passes Unit.Nothing as the popup result, since Popup<Unit> returns no data.
            btnClosed.Clicked += () =>
            {
                DoClose(Unit.Nothing);
            };
            
            // Game comes from the base popup; the node starts with no Path until SetDecoration is
            // called.
            _decorationRemoteNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);
            decorationPlaceholder.AddChild(_decorationRemoteNode);
        }

        /// <summary>
        /// Index 0 and 1 match the top_item_0 and top_item_1 slots.
        /// </summary>
        public IReadOnlyList<IFeaturedDockIconComponent> TopIconComponents { get; }
        /// <summary>
        /// Four entries, index N matching btn_N_cont.
        /// </summary>
        public IReadOnlyList<IFeaturedDockIconComponent> IconComponents { get; }

        /// <summary>
        /// itemsCount must lie between 0 and 2, the number of slots. Hiding all first leaves slots
        /// past the count hidden; for example, 1 shows top_item_0 and keeps top_item_1 hidden and
        /// ignored. Both buttons are enabled for any count, including 0.
        /// </summary>
        public void ShowTopItems(int itemsCount)
        {
            HideTopItems();

            for (var i = 0; i < itemsCount; i++)
            {
                _topIconLayoutElements[i].Hidden = false;
                // Clearing Ignore lets the layout make room for the slot again.
                _topIconLayoutElements[i].LayoutElement.Ignore = false;
            }
            
            _topItem0BtnTopItemContBtnTopItem.Disabled = false;
            _topItem1BtnTopItemContBtnTopItem.Disabled = false;
        }

        /// <summary>
        /// Setting Ignore as well as Hidden makes the layout skip the slots as well as hide them.
        /// </summary>
        public void HideTopItems()
        {
            foreach (var element in _topIconLayoutElements)
            {
                element.Hidden = true;
                element.LayoutElement.Ignore = true;
            }
            
            _topItem0BtnTopItemContBtnTopItem.Disabled = true;
            _topItem1BtnTopItemContBtnTopItem.Disabled = true;
        }

        /// <summary>
        /// Each count shows that many leading docks with the matching background; for example, 2
        /// sets bg_2_items and shows btn_0 in btn_0_cont and btn_1_cont. 0 hides all four without
        /// touching the background, and any other value, including negatives and counts above 4,
        /// goes to the default and shows all four.
        /// </summary>
        public void SetItems(int itemsCount)
        {
            switch (itemsCount)
            {
                case 0:
                    ShowDocks(true, true, true, true);
                    break;
                case 1:
                    ShowOneDock();
                    break;
                case 2:
                    ShowTwoDocks();
                    break;
                case 3:
                    ShowThreeDocks();
                    break;
                default:
                    ShowFourDocks();
                    break;
            }
        }

        /// <summary>
        /// The returned task is the strip's transition to the unlocking state, so callers can await
        /// it before the next step.
        /// </summary>
        public Task ShowDockUnlockingAsync()
        {
            return _fdStates.ToStateAsync("unlocking");
        }

        public Task ShowDockAsync()
        {
            return _fdStates.ToStateAsync("show");
        }

        public Task HideDockAsync()
        {
            return _fdStates.ToStateAsync("hidden");
        }

        /// <summary>
        /// Only stores the path on the remote node; the loading itself belongs to that node.
        /// </summary>
        public void SetDecoration(string path)
        {
            _decorationRemoteNode.Path = path;
        }

        /// <summary>
        /// Runs as the popup starts showing, so while open it is no longer tracked by the
        /// navigation stack.
        /// </summary>
        protected override void OnShowing()
        {
            _navigationStack.Unregister(this);
        }

        private void ShowOneDock()
        {
            _bg.ToState("bg_1_items");
            ShowDocks(false, true, true, true);
        }

        private void ShowTwoDocks()
        {
            _bg.ToState("bg_2_items");
            ShowDocks(false, false, true, true);
        }

        private void ShowThreeDocks()
        {
            _bg.ToState("bg_3_items");
            ShowDocks(false, false, false, true);
        }

        private void ShowFourDocks()
        {
            _bg.ToState("bg_4_items");
            ShowDocks(false, false, false, false);
        }

        /// <summary>
        /// Sets Hidden on the buttons only; their containers' appear and disappear states are
        /// driven separately by the icon callbacks, so both must allow a dock to be seen.
        /// </summary>
        private void ShowDocks(bool isFirstHidden, bool isSecondHidden, bool isThirdHidden, bool isFourthHidden)
        {
            _btn0ContBtn0.Hidden = isFirstHidden;
            _btn1ContBtn0.Hidden = isSecondHidden;
            _btn2ContBtn0.Hidden = isThirdHidden;
            _btn3ContBtn0.Hidden = isFourthHidden;
        }
    }
}
