namespace Example
{
    public static partial class Scenes
    {
        public static void Home()
        {
            Prefabs.Common();
        }
    }
}
