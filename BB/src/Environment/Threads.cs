/*
 * Thread name constants; nameof makes each value equal its field name, such as "Main".
 */
namespace BB.Environment
{
    public static class Threads
    {
        public static readonly string Main = nameof(Main);
        
        public static readonly string Game = nameof(Game);
        
        public static readonly string Loading = nameof(Loading);
    }
}
