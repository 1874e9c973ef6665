namespace 쯒;

/// <summary>The session and locale the screens hand to the regulation lookups (AppState.Session); its callers read no member.</summary>
internal class 쯰
{
}
