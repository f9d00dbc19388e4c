/*
 * Tool window pane titled "Handlers Order" whose only content is a read-only, multiline,
 * scrollable text box filling the pane. Callers can only replace the whole text, through the
 * write-only Message property.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;

namespace ShowHandlersOrder
{
    [Guid("c37b298a-0a1c-4af0-bada-462bd1a9d20a")]
    public class ToolWindow : ToolWindowPane
    {
	    private readonly TextBox textBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };

	    public ToolWindow() : base(null) {
		    Caption = "Handlers Order";
	    }

	    public override IWin32Window Window => textBox;

	    public string Message {
		    set => textBox.Text = value;
	    }
    }
}
