/*
 * Finds sound nodes by id, first under the slot's own container and then under the shared one, and
 * wraps each in an ISlotSound cached per name. Initialize must be called before the other members
 * are used, because it assigns both containers and creates both dictionaries. CreateSlotSound
 * chooses the wrapper type, and CreatePool builds a SoundPool from the first SoundNode under the
 * named node.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Feed.Model;
using Monosyne;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Animations;

namespace BB.Slots.Common.Sounds
{
    public class SoundModelBase
    {
        protected ContainerNode SharedSounds;
        protected ContainerNode SlotSounds;

        /// <summary>
        /// The cache also stores the EmptySlotSound made for a missing name, so each name is looked
        /// up in the scene only once.
        /// </summary>
        protected Dictionary<string, ISlotSound> CachedSounds;
        protected Dictionary<string, SoundPool> CachedPools;

        public virtual void Initialize(ContainerNode sharedSounds, ContainerNode slotSounds)
        {
            SharedSounds = sharedSounds;
            SlotSounds = slotSounds;
            CachedSounds = new Dictionary<string, ISlotSound>();
            CachedPools = new Dictionary<string, SoundPool>();
        }

        protected SoundPool CreatePool(string name, int count)
        {
            SoundNode node = null;
            var sound = GetSlotOrCommonNode(name);
            if (sound != null)
            {
                // If no SoundNode is found, node stays null and SoundPool fills every slot with
                // empty sounds.
                node = sound.FindByType<SoundNode>().FirstOrDefault();
            }

            return new SoundPool(node, count);
        }

        protected ISlotSound GetCachedOrCreateSound(string name)
        {
            if (!CachedSounds.TryGetValue(name, out var sound))
            {
                // A missing name gives an EmptySlotSound that stays cached, so a node added later
                // under that id is not found through this method.
                sound = CreateSlotSound(GetSlotOrCommonNode(name));
                CachedSounds[name] = sound;
            }

            return sound;
        }

        protected static ISlotSound CreateSlotSound(ContainerNode container)
        {
            if (container != null)
            {
                // The control check comes first: a ControlNode with a state machine becomes
                // ControlSlotSound even if it also contains a SoundPlayerNode.
                if (container is ControlNode cn && cn.StateMachine != null)
                {
                    return new ControlSlotSound(cn);
                }
                var player = container.FindByType<SoundPlayerNode>().FirstOrDefault();
                // A player node without a Player object is treated as unusable and falls through
                // to the empty sound.
                if (player != null && player.Player != null)
                {
                    return new PlayerSlotSound(player);
                }
            }

            return new EmptySlotSound();
        }

        protected ContainerNode GetSlotOrCommonNode(string name)
        {
            // A node in the slot container overrides a shared node with the same id.
            return SlotSounds.FindById<ContainerNode>(name) ?? SharedSounds.FindById<ContainerNode>(name);
        }
    }
}
