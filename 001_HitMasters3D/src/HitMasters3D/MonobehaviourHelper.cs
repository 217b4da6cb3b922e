/*
 * Unity component with a static Instance field, a list of parameterless MyDel callbacks kept under
 * the gizmo name, and InstantiateObj overloads that return default for any argument.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

namespace HitMasters3D
{
    public class MonobehaviourHelper : MonoBehaviour
    {
        public delegate void MyDel();
        
        /// <summary>
        /// Unity invokes this static method once after the first scene loads, whether or not a
        /// MonobehaviourHelper exists in it.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        public static void Init()
        {
        }

        public static MonobehaviourHelper Instance;

        public List<MyDel> drawGizmosTasks;

        public Object InstantiateObj(Object obj)
        {
            return default;
        }

        public Object InstantiateObj(Object obj, Vector3 position, Quaternion rotation)
        {
            return default;
        }
      
        private void OnEnable()
        {
        }

        private void OnDisable()
        {

        }

        private void Awake()
        {
              
        }

        private void OnDrawGizmos()
        {
        }

        private void OnSceneLoaded()
        {
        }
    }
}
