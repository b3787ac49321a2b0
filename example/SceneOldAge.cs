namespace Example
{
    public static partial class Scenes
    {
        public static void OldAge()
        {
            Prefabs.Common();
        }
    }
}
