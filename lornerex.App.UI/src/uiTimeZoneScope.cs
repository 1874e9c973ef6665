/*
 * Lists the two time zone scopes: Europe only, or all.
 */
namespace lornerex.App.UI;


public enum uiTimeZoneScope
{
    Europe,
    All
}
