/*
 * Exposes one read-only flag telling whether music should play.
 */
namespace BB.Features.Joker
{
    interface IJokerSettings
    {
        bool PlayMusic { get; }
    }
}
