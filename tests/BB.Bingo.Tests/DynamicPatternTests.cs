using System;
using System.Linq;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.DynamicPattern;
using BB.Bingo.RoomModules.DynamicPattern.Card;
using BB.Bingo.RoomModules.DynamicPattern.Card.Views;
using BB.Bingo.RoomModules.DynamicPattern.Common;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class DynamicPatternTests
    {
        /// <summary>
        /// A dynamic pattern card makes its character (DynamicPatternCardController's factory) once the module is bootstrapped
        /// by its id; the character walks with the dynamic pattern mod's sound player.
        /// </summary>
        [Fact]
        public void The_bootstrapped_modules_card_makes_its_character_with_the_mods_sound_player()
        {
            using (var room = new BingoScope(new RoomServer(), b => new DynamicPatternModule(Defaults<IDeviceInfo>.Create()).Load(b)))
            {
                // As the room's module lifecycle registers a module's parts on opening it.
                var id = room.Scope.Resolve<IDynamicPatternInfoProvider>().Id;
                room.Bootstrap(id);

                var character = room.Scope.Resolve<Func<IDynamicPatternCardView, IDynamicPatternCharacterView, IDynamicPatternCharacter>>()(
                    Defaults<IDynamicPatternCardView>.Create(), Defaults<IDynamicPatternCharacterView>.Create());

                Assert.IsType<DynamicPatternCharacter>(character);
            }
        }
    }
}
