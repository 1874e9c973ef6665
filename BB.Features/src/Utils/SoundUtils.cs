/*
 * Plays a sound node without restarting one that is already playing. If the node is busy, a copy
 * is added to the content container, played, and removed when it finishes. Copies can be made only
 * of SoundNode and StreamingNode.
 */
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using Core;
using Monosyne.AudioPlayers;

namespace BB.Features.Utils
{
    internal class SoundUtils
    {
        public static void PlaySoundById(ContainerNode content, string id)
        {
            // Looks up the container with the given id and uses the first SoundPlayerNode found
            // under it.
            var soundNode = content.FindByIdAndVerify<ContainerNode>(id).FindByType<SoundPlayerNode>()[0];
            if (soundNode.Player.State == PlayerState.PlayingSound)
            {
                var clonedNode = CloneSoundNode(soundNode);
                PlayAndRemoveAfterFinished(content, clonedNode);
            }
            else
            {
                soundNode.Play();
            }
        }

        public static void PlaySound(ContainerNode content, SoundPlayerNode sound)
        {
            if (sound.Player.State == PlayerState.PlayingSound)
            {
                var soundNode = CloneSoundNode(sound);
                PlayAndRemoveAfterFinished(content, soundNode);
            }
            else
            {
                sound.Play();
            }
        }

        public static SoundPlayerNode CloneSoundNode(SoundPlayerNode soundPlayerNode)
        {
            if (soundPlayerNode is SoundNode soundNode)
            {
                // Only the sound name and voice category are copied onto a fresh node built with
                // the same Game and ContentManager.
                var newNode = new SoundNode(soundNode.Game, soundNode.ContentManager)
                {
                    SoundPlayer =
                    {
                        VoiceCategory = soundPlayerNode.Player.VoiceCategory
                    },
                    SoundName = soundNode.SoundName
                };
                return newNode;
            }
            
            if (soundPlayerNode is StreamingNode streamingNode)
            {
                var newNode = new StreamingNode(streamingNode.Game, streamingNode.ContentManager)
                {
                    StreamingPlayer =
                    {
                        VoiceCategory = streamingNode.StreamingPlayer.VoiceCategory
                    },
                    SoundName = streamingNode.SoundName
                };
                return newNode;
            }
            // Any other SoundPlayerNode subtype ends here with an AppException.
            throw new AppException("Incorrect sound node");
        }
        
        private static void PlayAndRemoveAfterFinished(ContainerNode content, SoundPlayerNode clonedNode)
        {
            content.AddChild(clonedNode);
            // The handler is attached before Play and unsubscribes itself before removing the
            // node, so each copy is removed from content once.
            clonedNode.Player.PlayingFinished += PlayingFinished;
            clonedNode.Play();

            void PlayingFinished()
            {
                clonedNode.Player.PlayingFinished -= PlayingFinished;
                content.RemoveChild(clonedNode);
            }
        }
    }
}
