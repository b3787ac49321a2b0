namespace Example
{
    public static partial class Scenes
    {
        public static void Storm()
        {
            Prefabs.Common();
        }
    }
}
