/*
 * String keys naming quest message kinds, covering spawning birds, drones and loot, kills,
 * reaching targets, interactions, dialogue, bubbles and quest transitions.
 */
namespace Game.Const
{
    public static class QuestMessageType
    {
        public const string TARGET_GAME_OBJECT = "TargetGameObject";

        public const string APPLY_BUBBLE = "ApplyBubble";

        public const string REACH = "Reach";

        public const string SPAWN_BIRD = "SpawnBird";

        public const string KILL = "Kill";

        public const string INTERACTION = "Interaction";

        public const string APPLY_DIALOGUE = "ApplyDialogue";

        public const string NEXT_QUEST = "NextQuest";

        /// <summary>
        /// Unlike the other values here, this one contains spaces, so any string comparison must
        /// use the constant rather than a retyped name.
        /// </summary>
        public const string QUEST_STATE_CHANGED = "Quest State Changed";

        public const string SPAWN_DRONE = "SpawnDrone";

        public const string DRONE_REACH = "DroneReach";

        public const string MOVE_DRONE_POSITION = "MoveDronePosition";

        public const string SPAWN_LOOT = "SpawnLoot";

        public const string TAKE_LOOT = "TakeLoot";
    }
}
