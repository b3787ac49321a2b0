namespace Example
{
    public static partial class Scenes
    {
        public static void Intro()
        {
            Prefabs.Common();
        }
    }
}
