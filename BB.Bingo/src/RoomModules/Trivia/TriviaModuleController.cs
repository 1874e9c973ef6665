/*
 * Drives the trivia module's lifecycle, where loading assets is the only real work. The
 * constructor builds an asset loader for the module id, using the trivia paths resolver as its
 * bundles container. OnLoadAsync runs the base load first and then the asset loader. The remaining
 * hooks are empty.
 */
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Trivia.Common;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Bingo.RoomModules.Trivia
{
  internal class TriviaModuleController : ModuleControllerBase
  {
    private readonly ILoader _moduleAssetsLoader;

    public TriviaModuleController(ITriviaModuleInfoProvider triviaModuleInfoProvider, ITriviaPathsResolver triviaPathsResolver, IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder)
    {
      _moduleAssetsLoader = moduleAssetsLoaderBuilder
        .ForModule(triviaModuleInfoProvider.Id)
        .WithBundlesContainer(triviaPathsResolver)
        .Build();
    }

    protected override void OnInitialize()
    {
    }

    protected override async Task OnLoadAsync(CancellationToken token)
    {
      await base.OnLoadAsync(token);

      // Stops before loading assets if the token was cancelled while the base load ran.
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
  }
}
