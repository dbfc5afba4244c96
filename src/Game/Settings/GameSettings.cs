/*
 * Asset collecting the prefabs the game spawns, each paired with an amount in a PoolItem, plus one
 * shadow prefab stored without an amount. Enemy spawns its health bar from an enemyHealthbar
 * entry's prefab.
 */
using System;
using UnityEngine;

namespace Game.Settings
{
    [CreateAssetMenu(fileName = "GameSettings", menuName = "Game/GameSettings", order = 1)]
    public class GameSettings : ScriptableObject
    {
        public PoolItem playerPoolItem;
        public PoolItem youndBirdPoolItem;
        public PoolItem birdPoolItem;
        public PoolItem repairDronePoolItem;
        public PoolItem cargoDronePoolItem;
        public PoolItem battleDronePoolItem;
        public PoolItem questDronePoolItem;
        public PoolItem sackPoolItem;
        public PoolItem youngBirdCorpsePoolItem;
        public PoolItem birdCorpsePoolItem;
        public PoolItem cargoDroneCorpsePoolItem;
        public PoolItem battleDroneCorpsePoolItem;
        public PoolItem repairDroneCorpsePoolItem;
        public PoolItem droneExplosionVfx;
        
        
        public PoolItem enemyHealthbar;
        
        public PoolItem dialogueBubble;

        public GameObject quadShadow;
        
        /// <summary>
        /// Serializable so each amount–prefab pair can be edited and saved inside the asset.
        /// </summary>
        [Serializable]
        public struct PoolItem
        {
            public int amount;
            public GameObject prefab;
        }
    }
}
