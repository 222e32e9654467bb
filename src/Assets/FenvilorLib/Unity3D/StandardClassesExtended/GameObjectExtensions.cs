using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.StandardClassesExtended
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Destroys every child of the object; the object itself stays.
        /// </summary>
        public static void RemoveAllChild(this GameObject gameObject)
        {
            for (var i = gameObject.transform.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(gameObject.transform.GetChild(i).gameObject);
            }
        }
    }
}
