/*
 * Turns the engine's scene-load, pause, resume and focus messages into C# events, through one
 * holder object that Instance makes lazily and marks to survive scene loads. Subscribers attach to
 * the events on Instance, and the engine then calls the message methods below.
 */
using System;
using UnityEngine;

namespace CustomCode
{
    /// <summary>
    /// Raises the engine's scene, pause, resume and focus messages as events; made on first use and
    /// kept across scenes.
    /// </summary>
    public class CustomResourcesManager : MonoBehaviour
    {
        private static CustomResourcesManager instance;

        public event Action NewSceneEvent;
        public event Action PauseEvent;
        public event Action ResumeEvent;
        public event Action ApplicationInactiveEvent;

        public static CustomResourcesManager Instance
        {
            get
            {
                // The holder is made on the first read only, and DontDestroyOnLoad keeps it, so
                // later scenes reuse the same instance.
                if (instance == null)
                {
                    GameObject holder = new GameObject("CustomResourcesManager");
                    DontDestroyOnLoad(holder);
                    instance = holder.AddComponent<CustomResourcesManager>();
                }
                return instance;
            }
        }

        void OnLevelWasLoaded(int level)
        {
            // An event with no subscribers is null, hence each check before raising.
            if (NewSceneEvent != null) NewSceneEvent();
        }

        void OnApplicationPause(bool paused)
        {
            // paused true raises PauseEvent, false raises ResumeEvent.
            Action handlers = paused ? PauseEvent : ResumeEvent;
            if (handlers != null) handlers();
        }

        void OnApplicationFocus(bool focused)
        {
            // Only losing focus raises an event; regaining focus raises none.
            if (!focused && ApplicationInactiveEvent != null) ApplicationInactiveEvent();
        }
    }
}
