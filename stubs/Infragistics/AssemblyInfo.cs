// XML namespace of the Infragistics WPF stand-ins: the CLR namespaces that the XAML prefix
// http://schemas.infragistics.com/xaml maps to.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Interactions")]
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Charts")]
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Windows.DataPresenter")]
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Windows.Editors")]
