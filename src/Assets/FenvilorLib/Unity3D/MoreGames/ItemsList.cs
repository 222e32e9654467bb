/*
 * Stacks active children downward in sibling order; inactive children take no row, so they leave
 * no gap.
 */
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.MoreGames
{
    /// <summary>
    /// Lays its active children out in a column, ItemHeight apart.
    /// </summary>
    public class ItemsList : MonoBehaviour
    {
        public float ItemHeight = 150;

        public void OnReposition()
        {
            var row = 0;
            for (var i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                if (!child.gameObject.activeSelf)
                    continue;
                // With ItemHeight 150, the third active child gets row 2, so y = -300.
                child.localPosition = new Vector3(0, -row * ItemHeight, 0);
                row++;
            }
        }
    }
}
