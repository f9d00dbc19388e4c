/*
 * Adds a Visual Studio context-menu command that, for a selected C# file, lists the handlers or
 * pipes sharing its parameter and result types in execution order. When a solution opens, base
 * handlers and pipes are read by reflection from referenced Insite assemblies into two lists that
 * later lookups reuse. Custom ones are found by scanning the solution's source files with regular
 * expressions. BeforeQueryStatus runs before each click, choosing visibility and storing a Type
 * property that MenuItemCallback reads to pick the handler or pipe path. The merged, ordered list
 * is shown in a tool window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace ShowHandlersOrder
{
    internal sealed class ShowHandlersOrderCommand
    {
	    public const int CommandId = 0x0100;

	    public static readonly Guid CommandSet = new Guid("43cc0f02-bb3a-469c-8615-c3e9c0825c21");
	    private readonly Package package;
	    private readonly DTE2 dte2;
	    /// <summary>
	    /// Base handlers from referenced assemblies, refilled on each solution open and used both
	    /// in the final list and to resolve custom classes that derive from a concrete base handler
	    /// by name.
	    /// </summary>
	    private readonly List<HandlerInfo> baseHandlers;
	    /// <summary>
	    /// Base pipes, filled and used the same way as baseHandlers.
	    /// </summary>
	    private readonly List<PipeInfo> basePipes;
	    private readonly SolutionEvents solutionEvents;

	    /// <summary>
	    /// Subscribes to solution open and close before registering the command, so the base lists
	    /// are rebuilt for each solution opened after construction.
	    /// </summary>
	    private ShowHandlersOrderCommand(Package package) {
		    this.package = package;
		    baseHandlers = new List<HandlerInfo>();
		    basePipes = new List<PipeInfo>();
		    dte2 = (DTE2) ServiceProvider.GetService(typeof(DTE));
		    solutionEvents = dte2.Events.SolutionEvents;
		    solutionEvents.Opened += SolutionOpened;
		    solutionEvents.BeforeClosing += SolutionClosing;
		    var menuItem = new OleMenuCommand(MenuItemCallback, new CommandID(CommandSet, CommandId));
		    menuItem.BeforeQueryStatus += BeforeQueryStatus;
		    ((OleMenuCommandService) ServiceProvider.GetService(typeof(IMenuCommandService))).AddCommand(menuItem);
	    }

	    private void SolutionOpened() {
		    LoadBaseHandlersAndPipes();
	    }

	    /// <summary>
	    /// Clears the tool window text so results from the closing solution are not left on screen.
	    /// </summary>
	    private void SolutionClosing() {
		    ToolWindowCommand.Instance.SetMessage(string.Empty);
	    }

	    public static ShowHandlersOrderCommand Instance {
		    get;
		    private set;
	    }

	    #region Private methods

	    private IServiceProvider ServiceProvider => package;

	    /// <summary>
	    /// Must be called with the owning package before Instance is used; it wires services,
	    /// solution events and the menu command.
	    /// </summary>
	    public static void Initialize(Package package) {
		    Instance = new ShowHandlersOrderCommand(package);
	    }

	    private void MenuItemCallback(object sender, EventArgs e) {
		    var command = sender as OleMenuCommand;
		    if (command == null)
			    return;
		    // The Type property is set by BeforeQueryStatus just before the menu is shown, so this
		    // branch follows that classification of the selected file.
		    if (command.Properties["Type"].ToString() == "Handler") {
			    var handlerInfo = GetHandlerFromProjectItem(dte2.SelectedItems.Item(1).ProjectItem);
			    if (handlerInfo == null) {
				    ShowMessage("This file is not a handler");
				    return;
			    }
			    var parameterType = handlerInfo.ParameterType;
			    var resultType = handlerInfo.ResultType;
			    // Custom handlers come from a fresh scan of the solution's files on every click,
			    // filtered to the same parameter and result type names.
			    var customHandlers =
				    GetAllHandlersFromSolution().Where(o => o.ParameterType == parameterType && o.ResultType == resultType).ToList();
			    var customHandlersDependencyNames = customHandlers.Where(o => o.DependencyName != null).Select(o => o.DependencyName).ToList();
			    // A base handler is dropped when a custom handler carries its dependency name.
			    // Example: custom FooHandler with DependencyName "BarHandler" hides base
			    // BarHandler, whose DependencyName is its own type name.
			    var activeBaseHandlers = baseHandlers.Where(
				    o => o.ParameterType == parameterType && o.ResultType == resultType && !customHandlersDependencyNames.Contains(o.DependencyName)).ToList();
			    // OrderBy is stable, so entries with equal Order keep custom ones ahead of base
			    // ones.
			    var handlers = customHandlers.Concat(activeBaseHandlers).OrderBy(o => o.Order);
			    // The (custom)/(base) labels appear only if some base handler shares the
			    // signature; otherwise all entries would be custom.
			    var shouldAddPostfix = baseHandlers.Any(o => o.ParameterType == parameterType && o.ResultType == resultType);
			    // Lines are joined with CRLF, e.g. "10 - A (custom)\r\n20 - B (base)";
			    // DefaultIfEmpty keeps Aggregate from throwing on an empty list and yields an
			    // empty message.
			    var message = handlers.Select(o => string.Format("{0} - {1}{2}", o.Order, o.HandlerType, shouldAddPostfix ? (o.IsCustom ? " (custom)" : " (base)") : "")).DefaultIfEmpty(string.Empty).Aggregate((s, s1) => s + "\r\n" + s1);
			    OpenWindow(message);
		    } else if (command.Properties["Type"].ToString() == "Pipe") {
			    var pipeInfo = GetPipeFromProjectItem(dte2.SelectedItems.Item(1).ProjectItem);
			    if (pipeInfo == null) {
				    ShowMessage("This file is not a pipe");
				    return;
			    }
			    var parameterType = pipeInfo.ParameterType;
			    var resultType = pipeInfo.ResultType;
			    var customPipes =
				    GetAllPipesFromSolution().Where(o => o.ParameterType == parameterType && o.ResultType == resultType).ToList();
			    // Every custom pipe has a dependency name here, because GetPipeFromProjectItem
			    // falls back to the pipe's own type name.
			    var customPipesDependencyNames = customPipes.Where(o => o.DependencyName != null).Select(o => o.DependencyName).ToList();
			    var activeBasePipes = basePipes.Where(
				    o => o.ParameterType == parameterType && o.ResultType == resultType && !customPipesDependencyNames.Contains(o.DependencyName)).ToList();
			    var pipes = customPipes.Concat(activeBasePipes).OrderBy(o => o.Order);
			    var shouldAddPostfix = basePipes.Any(o => o.ParameterType == parameterType && o.ResultType == resultType);
			    var message = pipes.Select(o => string.Format("{0} - {1}{2}", o.Order, o.PipeType, shouldAddPostfix ? (o.IsCustom ? " (custom)" : " (base)") : "")).DefaultIfEmpty(string.Empty).Aggregate((s, s1) => s + "\r\n" + s1);
			    OpenWindow(message);
		    }
	    }

	    /// <summary>
	    /// Runs before the context menu is drawn: the command stays hidden unless exactly one .cs
	    /// file is selected that is not a Helper and not in a project whose name ends in Tests.
	    /// </summary>
	    private void BeforeQueryStatus(object sender, EventArgs e) {
		    var command = sender as OleMenuCommand;
		    if (command == null) return;
		    command.Visible = false;
		    if (dte2.SelectedItems.Count != 1) {
			    return;
		    }
		    var item = dte2.SelectedItems.Item(1);
		    if (!item.Name.EndsWith(".cs") || item.Name.Contains("Helper") || item.ProjectItem.ContainingProject.Name.EndsWith("Tests")) {
			    return;
		    }
		    // Handler takes precedence: a file counts as a handler if its own name or its parent
		    // item's name contains Handler; only otherwise is its full path checked for Pipes.
		    if (item.Name.Contains("Handler") || (item.ProjectItem.Collection.Parent as ProjectItem)?.Name.Contains("Handler") == true) {
			    command.Visible = true;
			    command.Properties["Type"] = "Handler";
			    command.Text = "Show Handlers Order";
			    return;
		    }
		    if (item.ProjectItem.Properties.Item("FullPath").Value.ToString().Contains("Pipes")) {
			    command.Visible = true;
			    command.Properties["Type"] = "Pipe";
			    command.Text = "Show Pipes Order";
			    return;
		    }
	    }

	    /// <summary>
	    /// Reads the file from disk, so unsaved editor changes are not seen. A parsed order above 0
	    /// replaces the order inherited from a matched base handler; 0 means none was found.
	    /// </summary>
	    private HandlerInfo GetHandlerFromProjectItem(ProjectItem item) {
		    var text = File.ReadAllText(item.Properties.Item("FullPath").Value.ToString());
		    var order = GetHandlerOrderFromFile(text);
		    var dependencyName = GetDependencyNameFromFile(text);
		    // First tries a base with two generic arguments; otherwise resolves a plain base class
		    // name against the loaded base handlers.
		    var handler = FindHandlerInheritedFromHandlerBase(text) ?? FindHandlerInheritedNotFromHandlerBase(text);
		    if (handler == null) {
			    return null;
		    }
		    handler.IsCustom = true;
		    handler.DependencyName = dependencyName;
		    handler.Order = order > 0 ? order : handler.Order;
		    return handler;
	    }

	    private PipeInfo GetPipeFromProjectItem(ProjectItem item) {
		    var text = File.ReadAllText(item.Properties.Item("FullPath").Value.ToString());
		    var order = GetPipeOrderFromFile(text);
		    var dependencyName = GetDependencyNameFromFile(text);
		    var pipe = FindPipeInheritedFromPipeBase(text) ?? FindPipeInheritedNotFromPipeBase(text);
		    if (pipe == null) {
			    return null;
		    }
		    pipe.IsCustom = true;
		    // Falling back to the pipe's own name lets a custom pipe with the same class name as a
		    // base pipe replace it.
		    pipe.DependencyName = dependencyName ?? pipe.PipeType;
		    pipe.Order = order > 0 ? order : pipe.Order;
		    return pipe;
	    }

	    private int GetHandlerOrderFromFile(string text) {
		    // Singleline lets .*? cross lines, so the first digits followed by a semicolon after
		    // "public override int Order" are taken: "public override int Order => 500;" gives
		    // 500. The group-count check is the no-match test, returning 0.
		    var orderResult = Regex.Match(text, @"public[ ]*override[ ]*int[ ]*Order.*?(\d+);", RegexOptions.Singleline);
		    if (orderResult.Groups.Count != 2) {
			    return 0;
		    }
		    return Convert.ToInt32(orderResult.Groups[1].Value);
	    }

	    private int GetPipeOrderFromFile(string text) {
		    // Same as the handler version but without override, matching how pipes declare Order.
		    var orderResult = Regex.Match(text, @"public[ ]*int[ ]*Order.*?(\d+);", RegexOptions.Singleline);
		    if (orderResult.Groups.Count != 2) {
			    return 0;
		    }
		    return Convert.ToInt32(orderResult.Groups[1].Value);
	    }

	    private string GetDependencyNameFromFile(string text) {
		    // Literal form first: [DependencyName("Foo")] gives Foo; a namespace prefix on the
		    // attribute name is allowed.
		    var dependencyNameResult = Regex.Match(text, @"\[[\w\.]*DependencyName\(""(\w*)""\)\]", RegexOptions.Singleline);
		    if (dependencyNameResult.Groups.Count == 2) {
			    return dependencyNameResult.Groups[1].Value;
		    }
		    // The nameof form keeps only the last segment:
		    // [DependencyName(nameof(Base.FooHandler))] gives FooHandler. Null is returned when
		    // neither form appears.
		    var dependencyNameOfResult = Regex.Match(text, @"\[[\w\.]*DependencyName\(nameof\(([\w\.]*)\)\)\]", RegexOptions.Singleline);
		    if (dependencyNameOfResult.Groups.Count == 2) {
			    return dependencyNameOfResult.Groups[1].Value.Split('.').Last();
		    }
		    return null;
	    }

	    private HandlerInfo FindHandlerInheritedFromHandlerBase(string text) {
		    // Takes the first class declaration whose base has exactly two generic arguments and
		    // strips namespaces: "class A : X.HandlerBase<P.In, Out>" gives A, HandlerBase, In,
		    // Out. The base name itself is not checked.
		    var result = Regex.Match(text, @"class[ ]*(\w+)[ ]*:[ ]*([\w\.]+)[ ]*<[ ]*([\w\.]+)[ ]*,[ ]*([\w\.]+)[ ]*>", RegexOptions.Singleline);
		    if (result.Groups.Count != 5) {
			    return null;
		    }
		    return new HandlerInfo {
			    HandlerType = result.Groups[1].Value,
			    BaseType = result.Groups[2].Value.Split('.').Last(),
			    ParameterType = result.Groups[3].Value.Split('.').Last(),
			    ResultType = result.Groups[4].Value.Split('.').Last(),
			    IsCustom = true
		    };
	    }

	    /// <summary>
	    /// Same pattern as the handler version, so any two-argument generic base is accepted as a
	    /// pipe base.
	    /// </summary>
	    private PipeInfo FindPipeInheritedFromPipeBase(string text) {
		    var result = Regex.Match(text, @"class[ ]*(\w+)[ ]*:[ ]*([\w\.]+)[ ]*<[ ]*([\w\.]+)[ ]*,[ ]*([\w\.]+)[ ]*>", RegexOptions.Singleline);
		    if (result.Groups.Count != 5) {
			    return null;
		    }
		    return new PipeInfo {
			    PipeType = result.Groups[1].Value,
			    BaseType = result.Groups[2].Value.Split('.').Last(),
			    ParameterType = result.Groups[3].Value.Split('.').Last(),
			    ResultType = result.Groups[4].Value.Split('.').Last(),
			    IsCustom = true
		    };
	    }

	    /// <summary>
	    /// Fallback for classes deriving from a concrete base handler: the base name is matched
	    /// case-insensitively against baseHandlers, so nothing is found before the solution-open
	    /// load fills that list. Signature and default order are copied from the base.
	    /// </summary>
	    private HandlerInfo FindHandlerInheritedNotFromHandlerBase(string text) {
		    var result = Regex.Match(text, @"class[ ]*(\w+)[ ]*:[ ]*([\w\.]+)", RegexOptions.Singleline);
		    if (result.Groups.Count != 3) {
			    return null;
		    }
		    var baseHandlerName = result.Groups[2].Value.Split('.').Last();
		    var handler = baseHandlers.FirstOrDefault(o => o.HandlerType.Equals(baseHandlerName, StringComparison.InvariantCultureIgnoreCase));
		    if (handler == null) {
			    return null;
		    }
		    return new HandlerInfo {
			    HandlerType = result.Groups[1].Value,
			    BaseType = handler.HandlerType,
			    ParameterType = handler.ParameterType,
			    ResultType = handler.ResultType,
			    Order = handler.Order
		    };
	    }

	    /// <summary>
	    /// Pipe counterpart of the handler fallback, resolving the base name against basePipes.
	    /// </summary>
	    private PipeInfo FindPipeInheritedNotFromPipeBase(string text) {
		    var result = Regex.Match(text, @"class[ ]*(\w+)[ ]*:[ ]*([\w\.]+)", RegexOptions.Singleline);
		    if (result.Groups.Count != 3) {
			    return null;
		    }
		    var basePipeName = result.Groups[2].Value.Split('.').Last();
		    var pipe = basePipes.FirstOrDefault(o => o.PipeType.Equals(basePipeName, StringComparison.InvariantCultureIgnoreCase));
		    if (pipe == null) {
			    return null;
		    }
		    return new PipeInfo {
			    PipeType = result.Groups[1].Value,
			    BaseType = pipe.PipeType,
			    ParameterType = pipe.ParameterType,
			    ResultType = pipe.ResultType,
			    Order = pipe.Order
		    };
	    }

	    private List<HandlerInfo> GetAllHandlersFromSolution() {
		    var allHandlers = new List<HandlerInfo>();
		    // Projects whose names contain Tests are skipped.
		    foreach (Project project in dte2.Solution.Projects) {
			    if (project.Name.Contains("Tests")) {
					continue;
			    }
			    FillHandlersFromProjectItems(project.ProjectItems, allHandlers);
		    }
		    return allHandlers;
	    }

	    private List<PipeInfo> GetAllPipesFromSolution() {
		    var allPipes = new List<PipeInfo>();
		    foreach (Project project in dte2.Solution.Projects) {
			    if (project.Name.Contains("Tests")) {
					continue;
			    }
			    FillPipesFromProjectItems(project.ProjectItems, allPipes);
		    }
		    return allPipes;
	    }

	    private void FillHandlersFromProjectItems(ProjectItems projectItems, List<HandlerInfo> allHandlers) {
		    foreach (ProjectItem item in projectItems) {
			    // Items with children are recursed into instead of read; solution folders expose
			    // their projects through SubProject, handled by the next branch.
			    if (item.ProjectItems != null && item.ProjectItems.Count > 0) {
				    FillHandlersFromProjectItems(item.ProjectItems, allHandlers);
			    } else if (item.SubProject?.ProjectItems != null && item.SubProject.ProjectItems.Count > 0) {
				    FillHandlersFromProjectItems(item.SubProject.ProjectItems, allHandlers);
			    } else if (item.Name.EndsWith(".cs", StringComparison.InvariantCultureIgnoreCase) && item.Properties?.Item("FullPath")?.Value?.ToString().Contains("Handlers") == true) {
				    var customHandler = GetHandlerFromProjectItem(item);
				    if (customHandler != null && customHandler.Order > 0) {
					    allHandlers.Add(customHandler);
				    }
			    }
		    }
	    }

	    private void FillPipesFromProjectItems(ProjectItems projectItems, List<PipeInfo> allPipes) {
		    foreach (ProjectItem item in projectItems) {
			    if (item.ProjectItems != null && item.ProjectItems.Count > 0) {
				    FillPipesFromProjectItems(item.ProjectItems, allPipes);
			    } else if (item.SubProject?.ProjectItems != null && item.SubProject.ProjectItems.Count > 0) {
				    FillPipesFromProjectItems(item.SubProject.ProjectItems, allPipes);
			    } else if (item.Name.EndsWith(".cs", StringComparison.InvariantCultureIgnoreCase) && item.Properties?.Item("FullPath")?.Value?.ToString().Contains("Pipes") == true) {
				    var customPipe = GetPipeFromProjectItem(item);
				    if (customPipe != null && customPipe.Order > 0) {
					    allPipes.Add(customPipe);
				    }
			    }
		    }
	    }

	    /// <summary>
	    /// Clearing first keeps repeated solution opens from duplicating entries.
	    /// </summary>
	    private void LoadBaseHandlersAndPipes() {
		    baseHandlers.Clear();
		    basePipes.Clear();
		    var dependencyPaths = GetInsiteModulesReferencePaths();
		    foreach (var path in dependencyPaths) {
			    var allTypes = GetAssemblyTypes(path);
			    foreach (var type in allTypes) {
				    // Helper classes are excluded; the namespace segment decides the kind, with
				    // .Handlers. checked before .Pipes.
				    if (!type.IsClass || type.FullName.EndsWith("Helper") || type.FullName.Contains(".Handlers.Helpers.")) {
					    continue;
				    }
				    if (type.FullName.Contains(".Handlers.")) {
					    // Order is read from an instance created without running a constructor, so
					    // only Order getters needing no constructed state yield a value; any
					    // failure, such as no HandlerBase ancestor or no Order property, just
					    // skips the type.
					    try {
						    var baseType = GetBaseHandlerType(type);
						    baseHandlers.Add(new HandlerInfo {
							    HandlerType = type.Name,
							    BaseType = baseType.Name,
							    ParameterType = baseType.GenericTypeArguments[0].Name,
							    ResultType = baseType.GenericTypeArguments[1].Name,
							    DependencyName = type.Name,
							    Order = (int) type.GetProperty("Order").GetValue(FormatterServices.GetUninitializedObject(type))
						    });
					    }
					    catch {
						    //ignore
					    }
				    } else if (type.FullName.Contains(".Pipes.")) {
					    // Same extraction as for handlers, using the IPipe interface for the
					    // parameter and result types.
					    try {
						    var basePipe = GetBasePipeType(type);
						    basePipes.Add(new PipeInfo {
							    PipeType = type.Name,
							    BaseType = basePipe.Name,
							    ParameterType = basePipe.GenericTypeArguments[0].Name,
							    ResultType = basePipe.GenericTypeArguments[1].Name,
							    DependencyName = type.Name,
							    Order = (int) type.GetProperty("Order").GetValue(FormatterServices.GetUninitializedObject(type))
						    });
					    }
					    catch {
						    //ignore
					    }
				    }
			    }
		    }
	    }

	    /// <summary>
	    /// Loads an assembly into the current domain with LoadFrom, returning null when loading
	    /// fails.
	    /// </summary>
	    private class ProxyDomain : MarshalByRefObject {
		    public Assembly GetAssembly(string assemblyPath) {
			    try {
				    return Assembly.LoadFrom(assemblyPath);
			    }
			    catch {
				    return null;
			    }
		    }
	    }

	    private IEnumerable<Type> GetAssemblyTypes(string path)
	    {
		    try {
			    var proxy = new ProxyDomain();
			    var assembly = proxy.GetAssembly(path);
			    // A null assembly makes this call throw, and the catch turns that, like any load
			    // error, into an empty type list.
			    return assembly.GetExportedTypes();
		    }
		    catch {
				return new List<Type>();
		    }
	    }

	    /// <summary>
	    /// Walks up the base-class chain to the first generic base whose name starts with
	    /// HandlerBase; reaching the root returns the root type, which has no generic arguments, so
	    /// the caller's indexing throws and the type is skipped.
	    /// </summary>
	    private Type GetBaseHandlerType(Type handlerType) {
		    if (handlerType.BaseType == null) {
			    return handlerType;
		    }
		    if (handlerType.BaseType.IsGenericType && handlerType.BaseType.Name.StartsWith("HandlerBase")) {
			    return handlerType.BaseType;
		    }
		    return GetBaseHandlerType(handlerType.BaseType);
	    }

	    /// <summary>
	    /// Climbs to the class that derives directly from object and takes its first interface
	    /// whose name starts with IPipe; a null result makes the caller throw and skip the type.
	    /// </summary>
	    private Type GetBasePipeType(Type pipeType) {
		    if (pipeType.BaseType == typeof(object)) {
			    return pipeType.GetInterfaces().FirstOrDefault(o => o.Name.StartsWith("IPipe"));
		    }
		    return GetBasePipeType(pipeType.BaseType);
	    }

	    private IEnumerable<string> GetInsiteModulesReferencePaths() {
		    var dependencies = new Dictionary<string, string>();
		    foreach (var item in dte2.Solution.Projects) {
			    // Projects that are not VSLangProj projects, such as solution folders, have no
			    // reference list and are passed over.
			    var project = ((Project) item).Object as VSLangProj.VSProject;
			    if (project == null) continue;

			    foreach (VSLangProj.Reference reference in project.References) {
				    // Keeps only binary references named Insite.* with a path and no source
				    // project, excluding Insite.Core*; across projects the first path seen for
				    // each name wins.
				    if (reference.Name.StartsWith("Insite.") && !reference.Name.StartsWith("Insite.Core") && reference.SourceProject == null && !string.IsNullOrEmpty(reference.Path)) {
					    
					    if (!dependencies.ContainsKey(reference.Name)) {
						    dependencies.Add(reference.Name, reference.Path);
					    }						
				    }
			    }
		    }
			return dependencies.Values;
	    }

	    /// <summary>
	    /// Modal information box with an OK button and an empty title.
	    /// </summary>
	    private void ShowMessage(string message) {
		    VsShellUtilities.ShowMessageBox(
			    ServiceProvider,
			    message,
			    string.Empty,
			    OLEMSGICON.OLEMSGICON_INFO,
			    OLEMSGBUTTON.OLEMSGBUTTON_OK,
			    OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
	    }

	    private void OpenWindow(string message) {
		    ToolWindowCommand.Instance.ShowToolWindow(message);
	    }

	    /// <summary>
	    /// Order and IsCustom drive sorting and labels; DependencyName links a custom entry to the
	    /// base entry it replaces.
	    /// </summary>
	    private class HandlerInfo
	    {
		    public string HandlerType { get; set; }
		    public string BaseType { get; set; }
		    public string ParameterType { get; set; }
		    public string ResultType { get; set; }
		    public string DependencyName { get; set; }
		    public int Order { get; set; }
		    public bool IsCustom { get; set; }
	    }
	    private class PipeInfo
	    {
		    public string PipeType { get; set; }
		    public string BaseType { get; set; }
		    public string ParameterType { get; set; }
		    public string ResultType { get; set; }
		    public string DependencyName { get; set; }
		    public int Order { get; set; }
		    public bool IsCustom { get; set; }
	    }

	    #endregion
    }
}
