namespace Example
{
    public static partial class Scenes
    {
        public static void Lineup()
        {
            Prefabs.Common();
        }
    }
}
