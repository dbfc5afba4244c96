// Plain stand-in for Easy Build System's storage: the placed parts (prefab id, position, rotation) as a
// JSON string, and placing them again from it. Parts lists the prefabs it can place, found by BasePart.Id.
using System;
using System.Collections.Generic;
using EasyBuildSystem.Scripts.Buildings.Internal.Part;
using UnityEngine;

namespace EasyBuildSystem.Scripts.Storage
{
    public class BuildStorage : MonoBehaviour
    {
        public BasePart[] Parts;

        public string GetRawData()
        {
            var list = new List<object>();
            foreach (var part in FindObjectsOfType<BasePart>())
            {
                if (!part.Placed) continue;
                var p = part.transform.position;
                var r = part.transform.eulerAngles;
                list.Add(new Dictionary<string, object> { { "id", part.Id }, { "p", new List<object> { p.x, p.y, p.z } }, { "r", new List<object> { r.x, r.y, r.z } } });
            }
            return fastJSON.JSON.ToJSON(list);
        }

        public void LoadFromRawData(string raw, GameObject parent)
        {
            foreach (Dictionary<string, object> item in (List<object>) fastJSON.JSON.Parse(raw))
            {
                var prefab = Array.Find(Parts, x => x.Id == Convert.ToInt32(item["id"]));
                var part = Instantiate(prefab, ToVector((List<object>) item["p"]), Quaternion.Euler(ToVector((List<object>) item["r"])), parent.transform);
                part.Placed = true;
            }
        }

        private static Vector3 ToVector(List<object> v)
        {
            return new Vector3(Convert.ToSingle(v[0]), Convert.ToSingle(v[1]), Convert.ToSingle(v[2]));
        }
    }
}
