/*
 * Four results a path check can report, from an empty path to one outside Resources.
 */
using Assets.FenvilorLib.Unity3D.ResourcesHelpers;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.ResourcesHelpers
{
    public enum PathStatus
    {
        EmptyPath,
        CorrectPath,
        FileDoesNotExist,
        OutsideOfResources
    }
}
