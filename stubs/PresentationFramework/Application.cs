// Stand-in for WPF's PresentationFramework, which Mono lacks: the Visual Studio SDK's ThreadHelper
// reads Application.Current to find the UI thread.
using System.Windows.Threading;

namespace System.Windows
{
    public class Application : DispatcherObject
    {
	    /// <summary>
	    /// Current is never null here, unlike WPF, where it stays null until an Application is
	    /// created.
	    /// </summary>
	    public static Application Current { get; } = new Application();
    }
}
