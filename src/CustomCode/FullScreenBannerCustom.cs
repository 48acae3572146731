/*
 * Relays four application events raised through the CustomResourcesManager singleton to static
 * methods of a Java class on Android. Awake subscribes the handlers. The new-scene, pause and
 * inactive handlers first ask for an interstitial through ShowInterstitial and then report the
 * event, while resume only reports it. Each Java call runs only on Android and sits in its own
 * try/catch that logs the exception, so a failing call never escapes into the event raiser. OnGUI
 * draws msg across the whole screen while DebugMode is set.
 */
using System;
using UnityEngine;

namespace CustomCode
{
    public class FullScreenBannerCustom : MonoBehaviour
    {
        public bool DebugMode;
        private string msg = string.Empty;
        
        void Awake()
        {
            // Subscribing in Awake attaches the handlers before any Start runs;
            // CustomResourcesManager.Instance must already exist here or this access throws.
            CustomResourcesManager.Instance.NewSceneEvent += HandleNewSceneEvent;
            CustomResourcesManager.Instance.PauseEvent += HandlePauseEvent;
            CustomResourcesManager.Instance.ResumeEvent += HandleResumeEvent;
            CustomResourcesManager.Instance.ApplicationInactiveEvent += HandleApplicationInactiveEvent;
        }

        private void HandleNewSceneEvent()
        {
            Debug.Log("HandleNewSceneEvent");
            // ShowInterstitial catches its own exceptions, so the event report below still runs if
            // the interstitial request fails.
            ShowInterstitial();
            try
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    using AndroidJavaObject javaClass = new AndroidJavaObject("com.am.events.Event");
                    // The using declaration disposes the Java object wrapper when the if block
                    // ends; the method called is static, so the created instance serves only to
                    // reach its class.
                    javaClass.CallStatic("newSceneEvent");
                }

            } catch (Exception ex)
            {
                Debug.LogException(ex);
            }             
        }

        private void HandlePauseEvent()
        {
            Debug.Log("HandlePauseEvent");
            ShowInterstitial();
            try
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    using AndroidJavaObject javaClass = new AndroidJavaObject("com.am.events.Event");
                    javaClass.CallStatic("pauseSceneEvent");
                }

            } catch (Exception ex)
            {
                Debug.LogException(ex);
            } 
        }

        private void HandleResumeEvent()
        {
            Debug.Log("HandleResumeEvent");
            // Unlike the other handlers, resuming requests no interstitial and only reports the
            // event.
            try
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    using AndroidJavaObject javaClass = new AndroidJavaObject("com.am.events.Event");
                    javaClass.CallStatic("resumeSceneEvent");
                }

            } catch (Exception ex)
            {
                Debug.LogException(ex);
            } 
        }

        private void HandleApplicationInactiveEvent()
        {
            Debug.Log("HandleApplicationInactiveEvent");
            ShowInterstitial();
            try
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    using AndroidJavaObject javaClass = new AndroidJavaObject("com.am.events.Event");
                    javaClass.CallStatic("applicationInactiveEvent");
                }

            } catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }


        /// <summary>
        /// Public, so other code can request an interstitial directly; off Android it only logs.
        /// </summary>
        public void ShowInterstitial()
        {
            Debug.Log("showInterstitial");
            try
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    using AndroidJavaObject javaClass = new AndroidJavaObject("com.am.events.Event");
                    javaClass.CallStatic("showInterstitial");
                }
            } catch (Exception ex)
            {
                Debug.LogException(ex);
            } 
        }
        void OnGUI()
        {
            if (DebugMode)
            {
                GUI.Label(new Rect(0, 0, Screen.width, Screen.height), msg);
            }
        }
    }
}
