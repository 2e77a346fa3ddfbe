// Stand-in for Infragistics' XamNumericEditor (Infragistics.Windows.Editors), which is not served
// on NuGet: only the target of the Matrix's cell editor styles.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.Editors
{
    public class XamNumericEditor : Control
    {
        public static readonly DependencyProperty PromptCharProperty = DependencyProperty.Register("PromptChar", typeof(char), typeof(XamNumericEditor));
        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register("Mask", typeof(string), typeof(XamNumericEditor));
    }
}
