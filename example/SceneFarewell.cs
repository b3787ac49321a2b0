namespace Example
{
    public static partial class Scenes
    {
        public static void Farewell()
        {
            Prefabs.Common();
        }
    }
}
