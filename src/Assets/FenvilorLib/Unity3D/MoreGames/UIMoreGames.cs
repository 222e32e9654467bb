/*
 * Fills the list with the publisher's other apps that have an entry for the current build name,
 * skipping the running app. Each item is a prefab clone labelled with the app's name, and its
 * button opens that entry's store Id through the native plug-in. The list is repositioned once,
 * after all items are added.
 */
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.NativePlugins;
using Assets.FenvilorLib.Unity3D.Pages;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.MoreGames
{
    /// <summary>
    /// List of the publisher's other apps for the current build; holding an item opens that app
    /// in the store.
    /// </summary>
    public class UIMoreGames : MonoBehaviour
    {
        public ItemsList ItemsList;
        public GameObject ItemPrefab;

        public void Init()
        {
            var current = ApplicationBase.Current;
            foreach (var app in AppData.GetAllApps())
            {
                if (app.ShortName == current.ShortName || !app.StoreDatas.ContainsKey(current.BuildName))
                    continue;

                // Declared inside the loop, so each click handler keeps its own app's Id rather
                // than the last one.
                var appId = app.StoreDatas[current.BuildName].Id;
                var item = NGUITools.AddChild(ItemsList.gameObject, ItemPrefab);
                item.GetComponentInChildren<UILabel>().text = app.Name;

                var button = item.GetComponent<UIButtonSimple>();
                // Click then fires only after a three-second hold.
                button.UseChildLock = true;
                button.Click += delegate
                {
                    new NativePluginFactory().GetNativePlugin().ShowOtherApp(appId);
                };
            }
            ItemsList.OnReposition();
        }
    }
}
