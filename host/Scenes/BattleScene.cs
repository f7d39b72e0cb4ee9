namespace Host
{
    /// <summary>Scene 2 ("Game"): the battle.</summary>
    public static partial class BattleScene
    {
        public static void Build()
        {
        }
    }
}
