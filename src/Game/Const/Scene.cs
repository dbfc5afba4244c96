/*
 * String constants holding the names of four scenes: App, Loading, Level and World.
 */
namespace Game.Const
{
    public static class Scene
    {
        public const string APP_SCENE = "App";

        public const string LOADING_SCENE = "Loading";

        public const string LEVEL_SCENE = "Level";

        public const string WORLD_SCENE = "World";
    }
}
