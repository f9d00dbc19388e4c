/*
 * Visual Studio package that loads automatically when no solution is open and registers its menu
 * resource and tool window. On initialization it sets up the tool-window command, then the
 * show-order command, both bound to this package.
 */
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace ShowHandlersOrder
{
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [ProvideToolWindow(typeof(ToolWindow))]
    [ProvideAutoLoad(UIContextGuids80.NoSolution)]
    [Guid("8e834a6b-a44c-48dc-ad27-5b9dac738ae4")]
    public sealed class ShowHandlersOrderPackage : Package
    {
	    protected override void Initialize() {
		    base.Initialize();
		    ToolWindowCommand.Initialize(this);
		    ShowHandlersOrderCommand.Initialize(this);
	    }
    }
}
