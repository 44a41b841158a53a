/*
 * Derives from ModernChromeWindow only to look up its own default style.
 */
using System.Windows;

namespace EvteTo.Elbelix.Client.Controls;

public class ModernWindow : ModernChromeWindow
{
	static ModernWindow()
	{
		DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernWindow), new FrameworkPropertyMetadata(typeof(ModernWindow)));
	}
}
