// Stand-in for LINQ to GameObject (Unity.Linq): a small working replacement written from the game's calls; not the library.
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Linq
{
    public static class GameObjectExtensions
    {
        /// <summary>The direct children, active or not.</summary>
        public static IEnumerable<GameObject> Children(this GameObject origin)
        {
            var transform = origin.transform;
            for (var i = 0; i < transform.childCount; i++)
            {
                yield return transform.GetChild(i).gameObject;
            }
        }

        /// <summary>The child at a name or path such as "Header/Caption", as Transform.Find; null when missing.</summary>
        public static GameObject Child(this GameObject origin, string name)
        {
            var child = origin.transform.Find(name);
            return child == null ? null : child.gameObject;
        }
    }
}
