using System;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.SplashScreen
{
    /// <summary>
    /// Stays on screen for its active time, then destroys itself and raises HideEvent.
    /// </summary>
    public class SplashScreenPage : MonoBehaviour
    {
        private float _activeTime = 3f;

        public event Action HideEvent;

        public void SetActiveTime(float seconds)
        {
            _activeTime = seconds;
        }

        private void Update()
        {
            _activeTime -= Time.deltaTime;
            if (_activeTime > 0)
                return;

            Destroy(gameObject);

            var handler = HideEvent;
            if (handler != null) handler();
        }
    }
}
