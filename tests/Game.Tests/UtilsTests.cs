/*
 * Checks the object pool. Copies of a registered prefab are handed out, parked when recycled, and
 * handed out again, and each copy receives OnPoolSpawn and OnPoolRecycle messages. An object the
 * pool never made is destroyed when it is recycled.
 */
using System.Collections.Generic;
using Garmerel.Utils.Optimizations;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // ObjectPool (units, loot, UI rows).
    public class UtilsTests
    {
        /// <summary>
        /// Records the pool's messages in order, so the test can see that they reach the copy and
        /// not the prefab.
        /// </summary>
        public class PoolProbe : MonoBehaviour
        {
            public readonly List<string> Calls = new List<string>();
            private void OnPoolSpawn() => Calls.Add("spawn");
            private void OnPoolRecycle() => Calls.Add("recycle");
        }

        [Fact]
        public void PoolReusesRecycledCopiesAndDestroysStrangers()
        {
            Play.Start("Loading");
            var prefab = new GameObject("Unit");
            prefab.AddComponent<PoolProbe>();
            ObjectPool.CreatePool(prefab, 1);
            var parent = new GameObject("Parent").transform;

            var first = ObjectPool.Spawn(prefab, parent, new Vector3(1, 2, 3));
            var second = ObjectPool.Spawn(prefab, parent, new Vector3(4, 5, 6));
            Assert.NotSame(first, second);
            Assert.True(first.activeSelf && second.activeSelf);
            Assert.Same(parent, first.transform.parent);
            Assert.Equal(new Vector3(4, 5, 6), second.transform.position);
            Assert.Equal(new[] { "spawn" }, first.GetComponent<PoolProbe>().Calls);
            Assert.Empty(prefab.GetComponent<PoolProbe>().Calls);

            // Recycling deactivates the copy and moves it off the caller's parent. The next Spawn
            // returns that same copy and sends spawn again.
            first.Recycle();
            Assert.False(first.activeSelf);
            Assert.NotSame(parent, first.transform.parent);
            Assert.Same(first, ObjectPool.Spawn(prefab, parent, Vector3.zero));
            Assert.Equal(new[] { "spawn", "recycle", "spawn" }, first.GetComponent<PoolProbe>().Calls);

            var stranger = new GameObject("Stranger");
            // Stranger came from no pool, so Recycle destroys it. Unity destroys objects at the
            // end of the frame, so it compares equal to null only after a frame.
            stranger.Recycle();
            Play.Run("frames 1");
            Assert.True(stranger == null);
        }
    }
}
