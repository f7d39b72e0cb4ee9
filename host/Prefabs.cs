namespace Host
{
    /// <summary>The prefabs the game loads from Resources by path, built in code from its components.</summary>
    public static partial class Prefabs
    {
        public static void RegisterAll()
        {
            RegisterBase();
            RegisterBattle();
        }

        /// <summary>Prefabs the base scene loads by path (shop packs, ...).</summary>
        static partial void RegisterBase();
        /// <summary>Troops, missiles, super weapon, terrains, backgrounds, effects.</summary>
        static partial void RegisterBattle();
    }
}
