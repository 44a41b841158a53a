// Stands in for the unserved ModernWpf library, written from this project's callers only.
namespace ModernWpf.Controls
{
    public enum PasswordRevealMode
    {
        Peek,
        Hidden,
        Visible
    }
}
