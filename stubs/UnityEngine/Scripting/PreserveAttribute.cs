// Stand-in for the Unity engine's linker attribute (UnityEngine.Scripting.PreserveAttribute): it only
// marks a class to be kept by code stripping, which nothing does here.
using System;

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public class PreserveAttribute : Attribute
    {
    }
}
