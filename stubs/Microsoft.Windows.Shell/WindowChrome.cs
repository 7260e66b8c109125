// Stand-in for Microsoft.Windows.Shell (the WPF Shell Integration Library, not served). The code
// only imports the namespace (MasterCompanyPane.xaml.cs); its principal type, WindowChrome, is
// handed on to .NET 4.5's System.Windows.Shell.WindowChrome, whose members are the same.
namespace Microsoft.Windows.Shell
{
    using System.Windows;

    public class WindowChrome : System.Windows.Shell.WindowChrome
    {
        protected override Freezable CreateInstanceCore()
        {
            return new WindowChrome();
        }
    }
}
