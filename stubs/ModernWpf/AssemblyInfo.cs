// Stands in for the unserved ModernWpf library, written from this project's callers only.
// The XAML namespace lets markup such as <ui:SplitButton x:Name="..."/> resolve to these types.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.modernwpf.com/2019", "ModernWpf.Controls")]
[assembly: XmlnsDefinition("http://schemas.modernwpf.com/2019", "ModernWpf.Controls.Primitives")]
[assembly: XmlnsPrefix("http://schemas.modernwpf.com/2019", "ui")]
