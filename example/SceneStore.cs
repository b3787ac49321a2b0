namespace Example
{
    public static partial class Scenes
    {
        public static void Store()
        {
            Prefabs.Common();
        }
    }
}
