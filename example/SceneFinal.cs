namespace Example
{
    public static partial class Scenes
    {
        public static void Final()
        {
            Prefabs.Common();
        }
    }
}
