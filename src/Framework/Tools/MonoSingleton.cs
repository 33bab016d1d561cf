/*
 * A base class that gives each MonoBehaviour type T one shared instance. Instance returns the
 * registered object if there is one; otherwise it returns an active one found in the scene;
 * otherwise it creates a game object named after T and adds T to it. Awake and OnEnable register
 * the first component and destroy any duplicate component. OnDisable clears the registration, so
 * the next read of Instance searches the scene or creates a new object again.
 */
using UnityEngine;

namespace Framework.Tools
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (null != instance)
                {
                    return instance;
                }

                instance = FindObjectOfType<T> ();

                if (null != instance)
                {
                    return instance;
                }

                var newObject = new GameObject ( typeof (T).Name );

                newObject.transform.localPosition = Vector3.zero;

                newObject.transform.localRotation = Quaternion.identity;

                newObject.transform.localScale = Vector3.one;

                // AddComponent runs the new component's Awake and OnEnable immediately. Those find
                // the field still null and register the component, including setting
                // IsInstanceUseful.
                instance = newObject.AddComponent <T> ();

                return instance;

            }

        }

        /// <summary>
        /// This is set to true only by the registration in Awake or OnEnable, and set back to false
        /// in OnDisable.
        /// </summary>
        public static bool IsInstanceUseful { get; private set; }

        protected virtual void Awake ( )
        {
            // This call happens before the duplicate check, so a duplicate's game object is also
            // kept across scene loads even though its component is then destroyed.
            DontDestroyOnLoad ( this.gameObject );

            if ( null == MonoSingleton<T>.instance )
            {
                MonoSingleton<T>.instance = this as T;
                MonoSingleton<T>.IsInstanceUseful = true;
            }
            else if ( MonoSingleton<T>.instance != this )
            {
                Debug.LogError ( "The class already has an instance. " );
                DestroyImmediate ( this );
            }
        }

        protected virtual void OnEnable ( )
        {
            if ( null == MonoSingleton<T>.instance )
            {
                MonoSingleton<T>.instance = this as T;
                MonoSingleton<T>.IsInstanceUseful = true;
            }
            else if ( MonoSingleton<T>.instance != this )
            {
                Debug.LogError ( "The class already has an instance. " );
                DestroyImmediate ( this );
            }
        }

        protected virtual void OnDisable ( )
        {
            // A duplicate leaves the registered instance in place.
            if ( MonoSingleton<T>.instance != this )
            {
                return;
            }
            MonoSingleton<T>.IsInstanceUseful = false;
            MonoSingleton<T>.instance = null;
        }

    }
}
