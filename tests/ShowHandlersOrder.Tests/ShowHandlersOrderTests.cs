/*
 * Xunit tests that drive the package through VisualStudioHost. Each test writes a fresh
 * two-project solution into a temp folder, with extension sources and a reference to
 * Insite.Sample.dll, then right-clicks files and clicks the command. They check the context-menu
 * text, the tool-window lines in the form "Order - Name (custom|base)" and the message boxes. Test
 * parallelization is turned off for the assembly.
 */
using System;
using System.IO;
using System.Linq;
using VisualStudio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ShowHandlersOrder.Tests
{
    public class ShowHandlersOrderTests
    {
	    /// <summary>
	    /// Custom handler with Order 600 whose DependencyName names GetCartHandler.
	    /// </summary>
	    private const string Handler = "Extensions/Handlers/GetCartHandlerCustom.cs";
	    private const string Pipe = "Extensions/Pipes/AddTaxPipe.cs";

	    /// <summary>
	    /// Files must hold path/content pairs, which are appended after the fixed set below.
	    /// </summary>
	    private static VisualStudioHost Open(string reference, params string[] files) {
		    // A new GUID folder per call keeps each host's solution apart from the others.
		    var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		    var sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Insite.Sample.dll");
		    // The reference argument becomes the assembly name in Include, while HintPath always
		    // points at Insite.Sample.dll in the test output folder, so only the name changes
		    // between tests; the Extensions.Tests project declares no references.
		    var all = new[] {
			    "Extensions/Extensions.csproj", $"<Project><ItemGroup><Reference Include=\"{reference}, Version=1.0.0.0\"><HintPath>{sample}</HintPath></Reference></ItemGroup></Project>",
			    Handler, "[DependencyName(nameof(Handlers.GetCartHandler))]\npublic class GetCartHandlerCustom : HandlerBase<GetCartParameter, GetCartResult> {\n    public override int Order => 600;\n}",
			    Pipe, "public class AddTaxPipe : IPipe<GetCartParameter, GetCartResult> {\n    public int Order => 250;\n}",
			    "Extensions/Handlers/Notes.cs", "public static class Notes { }",
			    "Extensions/Pipes/Notes.cs", "public static class Notes { }",
			    "Extensions/Handlers/CartHelper.cs", "public class CartHelper { }",
			    "Extensions/Handlers/Readme.txt", "",
			    "Extensions.Tests/Extensions.Tests.csproj", "<Project />",
			    "Extensions.Tests/Handlers/GetCartHandlerTest.cs", "public class GetCartHandlerTest : HandlerBase<GetCartParameter, GetCartResult> {\n    public override int Order => 700;\n}"
		    }.Concat(files).ToArray();
		    // The loop steps by two: all[i] is a relative path and all[i + 1] its content, and
		    // folders are created first so nested paths can be written.
		    for (var i = 0; i < all.Length; i += 2) {
			    Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, all[i])));
			    File.WriteAllText(Path.Combine(folder, all[i]), all[i + 1]);
		    }
		    return new VisualStudioHost(folder);
	    }

	    /// <summary>
	    /// The reference defaults to Insite.Sample, and the right-click result is dropped, so
	    /// callers read ToolWindowText or Message afterwards.
	    /// </summary>
	    private static VisualStudioHost Show(string file, string reference = "Insite.Sample", params string[] files) {
		    var host = Open(reference, files);
		    host.RightClick(file);
		    host.Click();
		    return host;
	    }

	    [Fact]
	    public void ShowHandlersOrderListsCustomAndBaseHandlersLessTheReplacedOnes() {
		    // Lines are sorted by Order: custom 600, then base 800. GetCartHandler (500) is gone
		    // because the custom handler names it, and GetProductHandler takes other types; an
		    // abstract handler over unknown types gives an empty text.
		    Assert.Equal("600 - GetCartHandlerCustom (custom)\r\n800 - CalculateCartHandler (base)", Show(Handler).ToolWindowText);
		    Assert.Equal("", Show("Extensions/Handlers/NewHandler.cs", "Insite.Sample",
			    "Extensions/Handlers/NewHandler.cs", "public abstract class NewHandler : HandlerBase<NewParameter, NewResult> { }").ToolWindowText);
	    }

	    [Fact]
	    public void ShowPipesOrderListsCustomAndBasePipes() {
		    // The custom pipe at 250 sorts between the base pipes at 200 and 300, and both base
		    // pipes stay listed.
		    Assert.Equal("200 - CreateCartLinesPipe (base)\r\n250 - AddTaxPipe (custom)\r\n300 - AddPricingPipe (base)", Show(Pipe).ToolWindowText);
		    Assert.Equal("", Show("Extensions/Pipes/NewPipe.cs", "Insite.Sample",
			    "Extensions/Pipes/NewPipe.cs", "public abstract class NewPipe : IPipe<NewParameter, NewResult> { }").ToolWindowText);
	    }

	    [Fact]
	    public void FileThatIsNoHandlerOrPipeGetsMessageBox() {
		    // A static class gives a message box instead of a list, and its wording follows the
		    // Handlers or Pipes folder the file sits in.
		    Assert.Equal("This file is not a handler", Show("Extensions/Handlers/Notes.cs").Message);
		    Assert.Equal("This file is not a pipe", Show("Extensions/Pipes/Notes.cs").Message);
	    }

	    [Fact]
	    public void ContextMenuOffersCommandOnHandlerAndPipeFilesOnly() {
		    var host = Open("Insite.Sample");
		    // The menu text follows the kind of file. A plain class, a non-C# file, a
		    // handler-shaped file in the test project and a two-file selection all hide the
		    // command.
		    Assert.Equal("Show Handlers Order", host.RightClick(Handler));
		    Assert.Equal("Show Pipes Order", host.RightClick(Pipe));
		    Assert.Null(host.RightClick("Extensions/Handlers/CartHelper.cs"));
		    Assert.Null(host.RightClick("Extensions/Handlers/Readme.txt"));
		    Assert.Null(host.RightClick("Extensions.Tests/Handlers/GetCartHandlerTest.cs"));
		    Assert.Null(host.RightClick(Handler, Pipe));
	    }

	    [Fact]
	    public void ClosingSolutionEmptiesToolWindow() {
		    var host = Show(Handler);
		    Assert.NotEmpty(host.ToolWindowText);
		    // Closing the solution clears the window text to an empty string rather than leaving
		    // the last list.
		    host.CloseSolution();
		    Assert.Equal("", host.ToolWindowText);
	    }

	    [Fact]
	    public void CustomHandlerRules() {
		    // A custom class deriving from a concrete base handler and naming it in DependencyName
		    // takes its place, so 800 now shows the custom class. DraftHandler, which declares no
		    // Order, is absent from the expected list.
		    var host = Show("Extensions/Handlers/CalculateCartHandlerCustom.cs", "Insite.Sample",
			    "Extensions/Handlers/CalculateCartHandlerCustom.cs", "[DependencyName(\"CalculateCartHandler\")]\npublic class CalculateCartHandlerCustom : CalculateCartHandler { }",
			    "Extensions/Handlers/DraftHandler.cs", "public class DraftHandler : HandlerBase<GetCartParameter, GetCartResult> { }");
		    Assert.Equal("600 - GetCartHandlerCustom (custom)\r\n800 - CalculateCartHandlerCustom (custom)", host.ToolWindowText);
	    }

	    [Fact]
	    public void InsiteCoreIsNotReadAndListWithoutBaseHandlersIsUnmarked() {
		    // With the reference named Insite.Core.Sample, no base handlers are listed and the
		    // only line carries no "(custom)" marker, although HintPath still points at the same
		    // dll.
		    Assert.Equal("600 - GetCartHandlerCustom", Show(Handler, "Insite.Core.Sample").ToolWindowText);
	    }
    }
}
