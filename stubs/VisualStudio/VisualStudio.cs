// Stand-in for Visual Studio, which can't run on Linux: it loads the real ShowHandlersOrderPackage as the host does
// and gives it a solution read from a folder on disk, a selection, a context-menu click, a tool window and a message box.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Threading;
using Moq;
using ShowHandlersOrder;
using VSLangProj;

namespace VisualStudio
{
    public class VisualStudioHost : Microsoft.VisualStudio.OLE.Interop.IServiceProvider
    {
	    private delegate void CreateToolWindowCallback(uint flags, uint id, object pane, ref Guid tool, ref Guid slot, ref Guid activate, Microsoft.VisualStudio.OLE.Interop.IServiceProvider provider, string caption, int[] position, out IVsWindowFrame frame);

	    private readonly string solutionFolder;
	    private readonly Dictionary<Guid, object> services = new Dictionary<Guid, object>();
	    private readonly Dictionary<string, ProjectItem> items = new Dictionary<string, ProjectItem>();
	    private readonly List<SelectedItem> selection = new List<SelectedItem>();
	    private readonly Mock<SolutionEvents> solutionEvents = new Mock<SolutionEvents>();
	    private readonly Mock<IVsUIShell> uiShell = new Mock<IVsUIShell>();
	    private readonly OleMenuCommand command;
	    private ToolWindowPane pane;

	    public VisualStudioHost(string solutionFolder) {
		    this.solutionFolder = Path.GetFullPath(solutionFolder);
		    var projects = Directory.GetFiles(this.solutionFolder, "*.csproj", SearchOption.AllDirectories).Select(LoadProject).ToList();
		    var dte = new Mock<DTE2>();
		    dte.Setup(d => d.Solution.Projects.GetEnumerator()).Returns(() => projects.GetEnumerator());
		    dte.Setup(d => d.Events.SolutionEvents).Returns(solutionEvents.Object);
		    dte.Setup(d => d.SelectedItems.Count).Returns(() => selection.Count);
		    dte.Setup(d => d.SelectedItems.Item(It.IsAny<object>())).Returns((object index) => selection[(int) index - 1]);
		    uiShell.Setup(s => s.CreateToolWindow(It.IsAny<uint>(), It.IsAny<uint>(), It.IsAny<object>(), ref It.Ref<Guid>.IsAny, ref It.Ref<Guid>.IsAny, ref It.Ref<Guid>.IsAny, It.IsAny<Microsoft.VisualStudio.OLE.Interop.IServiceProvider>(), It.IsAny<string>(), It.IsAny<int[]>(), out It.Ref<IVsWindowFrame>.IsAny))
			    .Callback(new CreateToolWindowCallback(CreateToolWindow));
		    var scheduler = new Mock<IVsTaskSchedulerService>();
		    scheduler.As<IVsTaskSchedulerService2>().Setup(s => s.GetAsyncTaskContext()).Returns(new JoinableTaskContext());
		    services[typeof(DTE).GUID] = dte.Object;
		    services[typeof(SVsUIShell).GUID] = uiShell.Object;
		    services[typeof(SVsTaskSchedulerService).GUID] = scheduler.Object;
		    services[typeof(SVsActivityLog).GUID] = new Mock<IVsActivityLog>().Object;
		    var package = new ShowHandlersOrderPackage();
		    ((IVsPackage) package).SetSite(this);
		    solutionEvents.Raise(e => e.Opened += null);
		    var table = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ShowHandlersOrderPackage.vsct"));
		    var button = table.Descendants().First(e => e.Name.LocalName == "Button");
		    var symbol = table.Descendants().First(e => (string) e.Attribute("name") == (string) button.Attribute("guid"));
		    var id = symbol.Elements().First(e => (string) e.Attribute("name") == (string) button.Attribute("id"));
		    var commandService = (IMenuCommandService) ((System.IServiceProvider) package).GetService(typeof(IMenuCommandService));
		    command = (OleMenuCommand) commandService.FindCommand(new CommandID(new Guid((string) symbol.Attribute("value")), Convert.ToInt32((string) id.Attribute("value"), 16)));
	    }

	    public Form ToolWindow { get; } = new Form();

	    public string ToolWindowText => (pane?.Window as Control)?.Text;

	    public string Message => uiShell.Invocations.LastOrDefault(i => i.Method.Name == "ShowMessageBox")?.Arguments[3] as string;

	    public string RightClick(params string[] files) {
		    selection.Clear();
		    foreach (var file in files) {
			    var item = items[Path.GetFullPath(Path.Combine(solutionFolder, file))];
			    var selected = new Mock<SelectedItem>();
			    selected.Setup(s => s.Name).Returns(item.Name);
			    selected.Setup(s => s.ProjectItem).Returns(item);
			    selection.Add(selected.Object);
		    }
		    _ = command.OleStatus;
		    return command.Visible ? command.Text : null;
	    }

	    public void Click() {
		    command.Invoke();
	    }

	    public void CloseSolution() {
		    solutionEvents.Raise(e => e.BeforeClosing += null);
	    }

	    public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject) {
		    // The riid argument is ignored here, and the pointer handed back is the service's
		    // IUnknown, whereas a real service provider returns the interface riid asks for. A
		    // service missing from the dictionary gives a zero pointer and E_NOINTERFACE.
		    ppvObject = services.TryGetValue(guidService, out var service) ? Marshal.GetIUnknownForObject(service) : IntPtr.Zero;
		    return service == null ? VSConstants.E_NOINTERFACE : VSConstants.S_OK;
	    }

	    private void CreateToolWindow(uint flags, uint id, object pane, ref Guid tool, ref Guid slot, ref Guid activate, Microsoft.VisualStudio.OLE.Interop.IServiceProvider provider, string caption, int[] position, out IVsWindowFrame frame) {
		    this.pane = (ToolWindowPane) pane;
		    ToolWindow.Text = caption;
		    var windowFrame = new Mock<IVsWindowFrame>();
		    windowFrame.As<IVsWindowFrame2>();
		    windowFrame.Setup(f => f.Show()).Callback(() => {
			    ToolWindow.Controls.Add((Control) this.pane.Window);
			    ToolWindow.Show();
		    });
		    frame = windowFrame.Object;
	    }

	    private Project LoadProject(string file) {
		    var folder = Path.GetDirectoryName(file);
		    var references = XDocument.Load(file).Descendants("Reference").Select(element => {
			    var reference = new Mock<Reference>();
			    reference.Setup(r => r.Name).Returns(element.Attribute("Include").Value.Split(',')[0]);
			    // A reference without a HintPath gets a null Path in this stub, whereas Visual
			    // Studio reports the resolved file of the reference.
			    reference.Setup(r => r.Path).Returns(element.Element("HintPath") == null ? null : Path.GetFullPath(Path.Combine(folder, element.Element("HintPath").Value)));
			    return reference.Object;
		    }).ToList();
		    var vsProject = new Mock<VSProject>();
		    vsProject.Setup(p => p.References.GetEnumerator()).Returns(() => references.GetEnumerator());
		    var project = new Mock<Project>();
		    project.Setup(p => p.Name).Returns(Path.GetFileNameWithoutExtension(file));
		    project.Setup(p => p.Object).Returns(vsProject.Object);
		    project.Setup(p => p.ProjectItems).Returns(LoadItems(folder, project.Object, project.Object));
		    return project.Object;
	    }

	    private ProjectItems LoadItems(string folder, object parent, Project project) {
		    var collection = new Mock<ProjectItems>();
		    // Project items here are every file and folder found on disk under the project folder,
		    // except bin and obj, rather than the items the project file defines as in Visual
		    // Studio.
		    var children = Directory.GetFileSystemEntries(folder).Where(path => Path.GetFileName(path) != "bin" && Path.GetFileName(path) != "obj").Select(path => {
			    var item = new Mock<ProjectItem>();
			    item.Setup(i => i.Name).Returns(Path.GetFileName(path));
			    item.Setup(i => i.Properties.Item("FullPath").Value).Returns(path);
			    item.Setup(i => i.ContainingProject).Returns(project);
			    item.Setup(i => i.Collection).Returns(collection.Object);
			    item.Setup(i => i.ProjectItems).Returns(Directory.Exists(path) ? LoadItems(path, item.Object, project) : null);
			    return items[path] = item.Object;
		    }).ToList();
		    collection.Setup(c => c.Parent).Returns(parent);
		    collection.Setup(c => c.Count).Returns(children.Count);
		    collection.Setup(c => c.GetEnumerator()).Returns(() => children.GetEnumerator());
		    return collection.Object;
	    }

	    [STAThread]
	    public static void Main(string[] args) {
		    var host = new VisualStudioHost(args[0]);
		    var text = host.RightClick(args.Skip(1).Where(a => a != "--show").ToArray());
		    Console.WriteLine(text ?? "The command is hidden");
		    if (text != null) {
			    host.Click();
			    Console.WriteLine(host.Message ?? host.ToolWindow.Text + "\n" + host.ToolWindowText);
		    }
		    if (args.Contains("--show") && host.ToolWindow.Visible) {
			    Application.Run(host.ToolWindow);
		    }
		    host.CloseSolution();
	    }
    }
}
