// XML namespace of the Xceed.Wpf.Toolkit stand-in: the CLR namespace that the XAML prefix
// http://schemas.xceed.com/wpf/xaml/toolkit maps to.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
