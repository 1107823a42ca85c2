extern alias PowerPointAddIn;

using System.Windows.Forms;
using PowerPointAddIn::PrileLix;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

public class PowerPointTests : HostTest
{
    private readonly PowerPoint.Application powerPoint = new PowerPoint.Application();
    private readonly ThisAddIn addIn;

    public PowerPointTests()
    {
        powerPoint.Presentations.Open(NewFile("Offre.pptx"));
        addIn = Start<ThisAddIn>(powerPoint);
    }

    [Fact]
    public void TypedCaseCodeIsLookedUp()
    {
        Dialogs.Run(() => addIn.OnAction(new RibbonButton("save")), form =>
        {
            Get<TextBox>(form, "txtAffaire").Text = "aff001";
            Call(form, "txtAffaire_LostFocus", form, System.EventArgs.Empty);
            Assert.Equal("AFF001", Get<TextBox>(form, "txtAffaire").Text);
            Assert.Equal("Rénovation école Jaurès", Get<Label>(form, "lblAffName").Text);
            Assert.Equal("AFF001", addIn.aff_code);
            // The user's default PowerPoint folder is selected in the reloaded tree.
            Assert.Equal("PRES", Get<TreeView>(form, "intradocTree").SelectedNode.Name);
            form.Close();
        });
    }
}
