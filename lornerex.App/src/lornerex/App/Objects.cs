// Namespace imported by Text/bbScript.cs; no type of it is used by the files present.
namespace lornerex.App.Objects
{
}
