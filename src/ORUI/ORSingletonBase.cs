using System.Runtime.CompilerServices;
using UnityEngine;

namespace ORUI
{
    /// <summary>
    /// Instance: the one in the scene, else the prefab Resources/ResourceName instantiated and kept
    /// across scenes, else a new object with T. A closed view whose prefab sets buildAgainWhenClosed
    /// is built again when next asked for, so it opens on the current state; the old one goes at
    /// once, so that nothing finds it. Every other view is kept, with its state, when closed.
    /// </summary>
    public class ORSingletonBase<T> : MonoBehaviour where T : ORSingletonBase<T>
    {
        static T _instance;

        protected bool isClosed;

        // Set in the prefabs of the views that fill their contents once from saved state, or add
        // them again on every opening.
        public bool buildAgainWhenClosed;

        public static T Instance
        {
            get
            {
                if (_instance != null && _instance.isClosed && _instance.buildAgainWhenClosed)
                {
                    DestroyImmediate(_instance.gameObject);
                    _instance = null;
                }
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                if (_instance == null)
                {
                    // ResourceName is a constant of the class, read without creating a component.
                    GameObject prefab = Resources.Load<GameObject>(((T)RuntimeHelpers.GetUninitializedObject(typeof(T))).ResourceName);
                    if (prefab != null)
                    {
                        _instance = Instantiate(prefab).GetComponent<T>();
                        DontDestroyOnLoad(_instance.gameObject);
                    }
                    else
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        public virtual string ResourceName
        {
            get
            {
                return typeof(T).Name;
            }
        }

        public virtual void OnEnable()
        {
        }
    }
}
