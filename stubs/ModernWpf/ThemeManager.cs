// Stands in for the unserved ModernWpf library, written from this project's callers only.
namespace ModernWpf
{
    public enum ApplicationTheme
    {
        Light,
        Dark
    }

    /// <summary>
    /// Holds the application theme that the project selects. This stand-in has no themed styles, so
    /// the value is only recorded.
    /// </summary>
    public class ThemeManager
    {
        private ThemeManager()
        {
        }

        public static ThemeManager Current { get; } = new ThemeManager();

        public ApplicationTheme ApplicationTheme { get; set; } = ApplicationTheme.Light;
    }

    /// <summary>The handler shape of the ContentDialog events: (sender, args).</summary>
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);
}
