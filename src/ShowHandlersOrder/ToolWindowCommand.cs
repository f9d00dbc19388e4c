/*
 * Keeps the package in one static instance, created by Initialize, and uses it to reach the single
 * Handlers Order tool window (id 0). ShowToolWindow creates the window if needed, sets its text
 * and brings its frame up. SetMessage only updates a window that already exists and does nothing
 * otherwise.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace ShowHandlersOrder
{
    internal sealed class ToolWindowCommand
    {
	    private readonly Package package;

	    private ToolWindowCommand(Package package) {
		    this.package = package;
	    }

	    /// <summary>
	    /// Null until Initialize has run.
	    /// </summary>
	    public static ToolWindowCommand Instance {
		    get;
		    private set;
	    }

	    public static void Initialize(Package package) {
		    Instance = new ToolWindowCommand(package);
	    }

	    public void ShowToolWindow(string message) {
		    var window = (ToolWindow) package.FindToolWindow(typeof(ToolWindow), 0, true);
		    window.Message = message;
		    ErrorHandler.ThrowOnFailure(((IVsWindowFrame) window.Frame).Show());
	    }

	    public void SetMessage(string message) {
		    var window = (ToolWindow) package.FindToolWindow(typeof(ToolWindow), 0, false);
		    if (window != null) {
			    window.Message = message;
		    }
	    }
    }
}
