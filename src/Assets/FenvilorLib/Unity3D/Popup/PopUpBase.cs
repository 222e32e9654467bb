/*
 * Virtual Unity message hooks that do nothing, so popups can override Awake, Start, Update and
 * OnDestroy and call base.
 */
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Popup
{
    public abstract class PopUpBase : MonoBehaviour
    {
        protected virtual void Awake()
        {

        }

        protected virtual void Start()
        {

        }
        protected virtual void Update()
        {

        }

        protected virtual void OnDestroy()
        {

        }
    }
}
