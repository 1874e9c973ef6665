/*
 * Sound-playing view over a loaded remote resource: PlaySound and StopSound find a node by id and
 * control the first SoundPlayerNode beneath it.
 */
using System.Linq;
using BB.Features.Resources.Remote;
using Monosyne.Content;
using Monosyne.Scene.V3;
namespace BB.Features.PlayerTournament.Common.ViewBuilding.Views
{
    internal class TournamentSoundsView : RemoteResourceContentView, ITournamentSoundsView
    { 
        public TournamentSoundsView(ContainerNode content, IHierarchicContentManager contentManager) 
            : base(content, contentManager)
        {
        }

        public void PlaySound(string soundId)
        {
            var node = GetSoundPlayerNode(soundId);
            node?.Player.Play();
        }

        public void StopSound(string soundId)
        {
            var node = GetSoundPlayerNode(soundId);
            node?.Player.Stop();
        }

        /// <summary>
        /// Returns null when the id is unknown or no sound player lies beneath that node, which
        /// makes play and stop no-ops.
        /// </summary>
        private SoundPlayerNode GetSoundPlayerNode(string soundId)
        {
            var node = Content.FindById(soundId);
            if (node == null)
                return null;

            var nodes = node.FindByType<SoundPlayerNode>();
            return nodes?.FirstOrDefault();
        }
    }
}
