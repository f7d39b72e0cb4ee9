namespace Host
{
    /// <summary>The prefabs the game loads from Resources by path, built in code from its components.</summary>
    public static partial class Prefabs
    {
        public static void RegisterAll()
        {
        }
    }
}
