/*
 * Drives the tutorial module in a room. On initialize it adds the chat panel tutorial controller
 * when the friends-in-chat tutorial is available; on load it loads the module's assets through a
 * loader built for the tutorial module id with the path resolver as bundle source; when a chat
 * tutorial completed event arrives it removes the chat panel controller. Start, stop and dispose
 * have no work here.
 */
namespace BB.Bingo.RoomModules.Tutorial
{
    using Chat;
    using Commands;
    using Controllers;
    using Monosyne.Scene.V3;
    using BB.Bingo.Common.Interfaces;
    using Room.Modules.Common;
    using System.Threading;
    using System.Threading.Tasks;
    using Common;
    using Chat.Events;
    using Ioc;

    internal class TutorialModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ITutorialModuleSettings _tutorialModuleSettings;
        private readonly ILoader _moduleAssetsLoader;

        private ChatPanelTutorialController _chatPanelTutorialController;

        public TutorialModuleController(ITutorialInfoProvider tutorialInfoProvider,
            ITutorialModuleSettings tutorialModuleSettings,
            ITutorialPathResolver tutorialPathResolver, ICreateControllerCommand createControllerCommand,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder)
        {
            _tutorialModuleSettings = tutorialModuleSettings;
            _createControllerCommand = createControllerCommand;

            // The loader takes its optional bundle ids from the path resolver, so the chat
            // tutorial bundle is requested only while that tutorial is available.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(tutorialInfoProvider.Id)
                .WithBundlesContainer(tutorialPathResolver)
                .Build();
        }

        protected override void OnInitialize()
        {
            if (_tutorialModuleSettings.IsFriendsInChatTutorialAvailable)
            {
                _chatPanelTutorialController = _createControllerCommand
                    .CreateAndAddController<ChatPanelTutorialController>(this);
            }
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            // Base loading runs first; a cancellation seen after it skips the asset load.
            await base.OnLoadAsync(token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            
        }

        protected override void OnStop()
        {
            
        }

        protected override void OnDispose()
        {
            
        }

        protected override bool HandleEvent(IEvent e)
        {
            // The event is reported as handled and not passed on to the base class;
            // _chatPanelTutorialController is only set when the tutorial was available at
            // initialize.
            if (e is ChatTutorialCompletedEvent)
            {
                RemoveController(_chatPanelTutorialController);
                return true;
            }

            return base.HandleEvent(e);
        }
    }
}
