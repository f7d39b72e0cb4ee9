namespace Host
{
    /// <summary>Scene 1: the home base.</summary>
    public static partial class BaseScene
    {
        public static void Build()
        {
        }
    }
}
