using System.Collections.Generic;
using UnityEngine;

namespace Garmerel.Utils.Optimizations
{
    /// <summary>
    /// Pools of inactive copies per prefab. Spawn takes a copy (or makes one), places and activates it and calls
    /// OnPoolSpawn on its components; Recycle calls OnPoolRecycle, deactivates it and puts it back.
    /// </summary>
    public static class ObjectPool
    {
        private static GameObject _root;
        private static readonly Dictionary<GameObject, List<GameObject>> _pooled = new Dictionary<GameObject, List<GameObject>>();
        private static readonly Dictionary<GameObject, GameObject> _spawned = new Dictionary<GameObject, GameObject>();

        // Idle copies wait under a scene object; when a scene load destroys it, the pools go with it.
        private static Transform Root
        {
            get
            {
                if (_root == null)
                {
                    _root = new GameObject("ObjectPool");
                    _pooled.Clear();
                    _spawned.Clear();
                }
                return _root.transform;
            }
        }

        public static void CreatePool(GameObject prefab, int initialPoolSize)
        {
            Transform root = Root;
            if (_pooled.ContainsKey(prefab))
                return;
            var list = new List<GameObject>();
            _pooled[prefab] = list;
            for (int i = 0; i < initialPoolSize; i++)
            {
                list.Add(CreateCopy(prefab, root));
            }
        }

        public static void CreatePool<T>(T prefab, int initialPoolSize) where T : Component
        {
            CreatePool(prefab.gameObject, initialPoolSize);
        }

        public static T Spawn<T>(T prefab) where T : Component
        {
            return Spawn(prefab.gameObject, null).GetComponent<T>();
        }

        public static GameObject Spawn(GameObject prefab, Transform parent)
        {
            return Spawn(prefab, parent, true);
        }

        // Without a position the copy takes the prefab's local placement under the parent.
        public static GameObject Spawn(GameObject prefab, Transform parent, bool active)
        {
            return Spawn(prefab, parent, prefab.transform.localPosition, prefab.transform.localRotation, active, false);
        }

        public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position)
        {
            return Spawn(prefab, parent, position, Quaternion.identity);
        }

        public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
        {
            return Spawn(prefab, parent, position, rotation, true, true);
        }

        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, bool active = true)
        {
            return Spawn(prefab, null, position, rotation, active, true);
        }

        private static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation, bool active, bool world)
        {
            Transform root = Root;
            List<GameObject> list;
            if (!_pooled.TryGetValue(prefab, out list))
            {
                list = new List<GameObject>();
                _pooled[prefab] = list;
            }
            // A pooled copy destroyed with its last parent (compares equal to null) is passed over.
            GameObject obj = null;
            while (obj == null && list.Count > 0)
            {
                obj = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
            }
            if (obj == null)
            {
                obj = CreateCopy(prefab, root);
            }
            _spawned[obj] = prefab;

            Transform t = obj.transform;
            t.SetParent(parent, false);
            if (world)
            {
                t.position = position;
                t.rotation = rotation;
            }
            else
            {
                t.localPosition = position;
                t.localRotation = rotation;
            }
            obj.SetActive(active);
            obj.SendMessage("OnPoolSpawn", SendMessageOptions.DontRequireReceiver);
            return obj;
        }

        // An object that came from no pool has nowhere to go back to, so it is destroyed.
        public static void Recycle(this GameObject obj)
        {
            Transform root = Root;
            GameObject prefab;
            if (!_spawned.TryGetValue(obj, out prefab))
            {
                UnityEngine.Object.Destroy(obj);
                return;
            }
            _spawned.Remove(obj);
            obj.SendMessage("OnPoolRecycle", SendMessageOptions.DontRequireReceiver);
            obj.SetActive(false);
            obj.transform.SetParent(root, false);
            _pooled[prefab].Add(obj);
        }

        public static void Recycle<T>(this T obj) where T : Component
        {
            Recycle(obj.gameObject);
        }

        // The copy is made while the prefab is switched off, so it wakes only when spawned.
        private static GameObject CreateCopy(GameObject prefab, Transform root)
        {
            bool wasActive = prefab.activeSelf;
            prefab.SetActive(false);
            GameObject obj = UnityEngine.Object.Instantiate(prefab);
            prefab.SetActive(wasActive);
            obj.name = prefab.name;
            obj.transform.SetParent(root, false);
            return obj;
        }
    }
}
