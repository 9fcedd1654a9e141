// Compile-only stand-in of DevExpress WPF editors (DevExpress.Xpf.Editors): the text editor the HUB support
// page names, a plain WPF text box.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/editors", "dxe")]

namespace DevExpress.Xpf.Editors
{
    public class TextEdit : TextBox { }
}
