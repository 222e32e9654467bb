/*
 * On enable, in edit mode and play mode, this component loads a Texture into TargetTexture or an
 * atlas prefab into TargetSprite from Resources, using PathForLoading. On disable it detaches the
 * resource and asks Unity to unload unused assets. UpdatePathForLoad turns FullPath into
 * PathForLoading and records a PathStatus. SetResource and RemoveResourceFromInspector assign or
 * clear the target directly, without loading anything.
 */
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.ResourcesHelpers
{
    [ExecuteInEditMode]
    public class ResourcesLoader : MonoBehaviour
    {
        //These fields are public just for showing in Inspector
        public UITexture TargetTexture;
        public UISprite TargetSprite;

        [HideInInspector]
        public string PathForLoading;
        [HideInInspector]
        public string FullPath;
        [HideInInspector]
        public PathStatus CurrentPathStatus;

        /// <summary>
        /// The loaded assets are kept here so that OnDisable can drop them before unloading unused
        /// assets.
        /// </summary>
        private Texture _loadedTexture;//for removing from memory
        private GameObject _loadedPrefab;
        [HideInInspector]
        public System.Type TypeOfResource;

        private void Update()
        {

        }

        /// <summary>
        /// When both targets are set, the sprite check runs last, so TypeOfResource ends as
        /// GameObject.
        /// </summary>
        public void InitTypeOfResource()
        {
            if (TargetTexture != null)
            {
                TypeOfResource = typeof(Texture);
            }
            if (TargetSprite != null)
            {
                TypeOfResource = typeof(GameObject);
            }
        }

        void OnEnable()
        {
            InitTypeOfResource();
            // A missing target is reported only in play mode, while an empty path is reported in
            // the editor too, because ExecuteInEditMode also runs OnEnable there.
            if (!TextureOrSpriteAssigned())
            {
                if(UnityEngine.Application.isPlaying)
                    Debug.LogError("ResourcesLoader on " + gameObject.name + ": set TargetTexture or TargetSprite.");
                return;
            }
            if (string.IsNullOrEmpty(PathForLoading))
            {
                Debug.LogError("ResourcesLoader on " + gameObject.name + ": get correct PathForLoading.");
                return;
            }

            // When both targets are set, the texture path is taken and the sprite gets nothing.
            if (TargetTexture != null)
            {
                _loadedTexture = Resources.Load<Texture>(PathForLoading);
                if (_loadedTexture == null)
                {
                    Debug.LogError("ResourcesLoader on " + gameObject.name + ": Can not load Texture. Get correct PathForLoading.");
                }
                else
                {
                    TargetTexture.mainTexture = _loadedTexture;
                }

            }
            else//TargetSprite
            {
                _loadedPrefab = Resources.Load<GameObject>(PathForLoading);
                if (_loadedPrefab == null)
                {
                    Debug.LogError("ResourcesLoader on " + gameObject.name + ": Can not load Prefab. Get correct PathForLoading.");

                }
                else
                {
                    // A prefab without a UIAtlas leaves the sprite with a null atlas.
                    UIAtlas atlas = _loadedPrefab.GetComponent<UIAtlas>();
                    TargetSprite.atlas = atlas;
                }
            }
        }

        /// <summary>
        /// Targets are detached and references dropped before UnloadUnusedAssets runs, so this
        /// component no longer refers to the loaded assets when Unity looks for unused ones.
        /// </summary>
        void OnDisable()
        {
            if (TargetTexture != null)
            {
                TargetTexture.mainTexture = null;
            }
            else if (TargetSprite != null)
            {
                TargetSprite.atlas = null;
            }

            if (_loadedTexture != null)
            {
                _loadedTexture = null;
            }
            if (_loadedPrefab != null)
            {
                _loadedPrefab = null;
            }

            UIDrawCall.ClearAll();
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        public bool TextureOrSpriteAssigned()
        {

            // Uses Unity's conversion from object to bool, so a destroyed component counts as
            // unassigned.
            return TargetTexture || TargetSprite;
        }

        /// <summary>
        /// FullPath must use forward slashes or the platform's separator and contain a Resources
        /// folder; the result is relative to the first one found, without extension.
        /// </summary>
        public void UpdatePathForLoad()
        {
            var path = Path.GetDirectoryName(FullPath);


            // Assets/Resources/Icons/star.png splits into Assets, Resources and Icons, which
            // yields Icons/star.
            var list = path.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).ToList();
            if (!list.Contains("Resources"))
            {
                Debug.LogError("ResourcesLoader on " + gameObject.name + " Please place the file " + Path.GetFileName(FullPath) + " inside the 'Resources' folder");
                // Clearing the path makes the next OnEnable log an error instead of loading.
                PathForLoading = string.Empty;
                CurrentPathStatus = PathStatus.OutsideOfResources;
            }
            else
            {
                var pathAfterResources = string.Empty;
                var indexOfResources = list.IndexOf("Resources") + 1;
                for (int i = indexOfResources; i < list.Count; i++)
                {
                    pathAfterResources += list[i] + "/";
                }
                PathForLoading = pathAfterResources + Path.GetFileNameWithoutExtension(FullPath);
                CurrentPathStatus = PathStatus.CorrectPath;
            }

        }

        public void RemoveResourceFromInspector()
        {
            if (TargetTexture != null)
            {
                TargetTexture.mainTexture = null;
            }
            if (TargetSprite != null)
            {
                TargetSprite.atlas = null;
            }
        }

        /// <summary>
        /// When TargetSprite is set, resource must be a GameObject. The texture target gets null
        /// for anything that is not a Texture.
        /// </summary>
        public void SetResource(Object resource)
        {
            if (TargetTexture != null)
            {
                TargetTexture.mainTexture = resource as Texture;
            }
            if (TargetSprite != null)
            {
                TargetSprite.atlas = (resource as GameObject).GetComponent<UIAtlas>();
            }
        }

    }
}
