// Stand-in for the ad service: keeps whether a banner shows and where.
namespace Platform
{
    public static class AdService
    {
        public static bool IsVisible { get; private set; }
        public static string Position { get; private set; }

        public static void Show(string position)
        {
            IsVisible = true;
            Position = position;
        }

        public static void Hide()
        {
            IsVisible = false;
        }
    }
}
