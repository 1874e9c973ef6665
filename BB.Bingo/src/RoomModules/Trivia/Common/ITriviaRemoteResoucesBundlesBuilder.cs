/*
 * Declares a builder that produces a remote resource bundle of string keys and packages for a
 * question image id.
 */
using BB.Features.Resources.Remote.Models;
using RemoteResources;

namespace BB.Bingo.RoomModules.Trivia.Common
{
    internal interface ITriviaRemoteResoucesBundlesBuilder
    {
        RemoteResourceBundle<string, RemoteResourcePackage> BuildQuestionImageBundleId(int id);
    }
}
