namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The game world behind the loading screen's update notice.</summary>
        public static void BuildWorld()
        {
            Activate();
        }
    }
}
