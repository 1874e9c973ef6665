/*
 * Pairs a symbol node with its level. Actualize writes a positive level into the node's counter
 * text, while level 0, the default, leaves the text untouched.
 */
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Messages.Views
{
    public class TurnInSymbolWrapper
    {
        private readonly int _level;
        
        
        public AbstractNode Node { get; }


        public TurnInSymbolWrapper(AbstractNode node, int level = 0)
        {
            _level = level;
            Node = node;
        }


        public void Actualize()
        {
            if (_level > 0)
            {
                Node.ChangeText(_level.ToString(), "counter");
            }
        }
    }
}
