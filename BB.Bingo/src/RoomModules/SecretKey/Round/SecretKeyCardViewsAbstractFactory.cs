/*
 * Loads secret key views by object name, first from a downloadable location and then from the
 * bundled package. The download path joins the fixed module folder, the active module's mod name
 * and the object name. Any result other than completed, and any ContentException, falls back to
 * the bundled copy of the same object.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Assets;
using BB.Bingo.RoomModules.SecretKey.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Monosyne;
using Packages;

namespace BB.Bingo.RoomModules.SecretKey.Round
{
    internal class SecretKeyCardViewsAbstractFactory : ISecretKeyCardViewsAbstractFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ISecretKeyInfoProvider _secretKeyInfoProvider;

        public SecretKeyCardViewsAbstractFactory(ICreateResourceCommand createResourceCommand, ISecretKeyInfoProvider secretKeyInfoProvider)
        {
            _createResourceCommand = createResourceCommand;
            _secretKeyInfoProvider = secretKeyInfoProvider;
        }

        public async Task<OperationResult<T>> CreateAsync<T>(string objectName, CancellationToken cancellationToken)
                where T : IContentView
        {
            // The mod name is read on every call, so each load follows whichever module info is
            // current at that moment.
            var objectModName = _secretKeyInfoProvider.InfoModel.ModName + "/" + objectName;
            var objectDynamicFullPath = $"dynamic/features/bingo_modules/secret_key/{objectModName}";

            try
            {
                var result = await _createResourceCommand.ExecuteAsync<T>(objectDynamicFullPath, DownloadSettings.Default, cancellationToken);
                // Only a completed result is returned here. Any other outcome of the dynamic load,
                // including a cancelled one, falls through to the bundled copy.
                if (result.IsCompleted)
                {
                    return result;
                }
            }
            catch (ContentSystem.ContentException)
            {
                // A ContentException from the dynamic load is logged and swallowed so the bundled
                // fallback is tried; other exception types propagate to the caller.
                Monosyne.Dev.Log.Info($"View {objectModName} could not be loaded");
            }

            var objectBundledFullPath = PackageList.GetSecretKeyObjectFullPath(objectName);
            // The bundled result is returned as is, whatever its state.
            return await _createResourceCommand.ExecuteAsync<T>(objectBundledFullPath, DownloadSettings.Default, cancellationToken);
        }
    }
}
