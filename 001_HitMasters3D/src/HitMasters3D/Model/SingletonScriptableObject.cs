using UnityEngine;

namespace HitMasters3D.Model
{
    public abstract class SingletonScriptableObject<T> : ScriptableObject
        where T : ScriptableObject
    {
        /// <summary>
        /// Each closed type T gets its own static field, so every subclass holds a separate
        /// instance.
        /// </summary>
        private static T _instance;

        public static T Instance
        {
            get
            {
                // The asset is found in Resources under the type's name.
                if (_instance == null)
                    _instance = Resources.Load<T>(typeof(T).Name);
                return _instance;
            }
        }
    }
}
