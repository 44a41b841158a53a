using System.Windows;
using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.Controls
{
    /// <summary>
    /// A button that shows a font glyph as its content, styled by its default style.
    /// </summary>
    public class GlyphButton : Button
    {
        static GlyphButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GlyphButton), new FrameworkPropertyMetadata(typeof(GlyphButton)));
        }
    }
}
