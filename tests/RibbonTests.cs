extern alias ExcelAddIn;
extern alias PowerPointAddIn;
extern alias WordAddIn;

using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

public class RibbonTests : HostTest
{
    /// <summary>
    /// Loads the part's ribbon XML as the host does and returns an action pressing each of its
    /// buttons, checking their ids.
    /// </summary>
    private static Action[] Buttons(object addIn, params string[] ids)
    {
        IRibbonExtensibility ribbon = Ribbon(addIn);
        XElement ui = XElement.Parse(ribbon.GetCustomUI("ribbon"));
        Call(ribbon, (string)ui.Attribute("onLoad"), new object[] { null });
        XElement[] buttons = ui.Descendants(ui.Name.Namespace + "button").ToArray();
        Assert.Equal(ids, buttons.Select(b => (string)b.Attribute("id")));
        return buttons.Select(b => (Action)(() => Call(ribbon, (string)b.Attribute("onAction"), new RibbonButton((string)b.Attribute("id"), (string)b.Attribute("tag"))))).ToArray();
    }

    [Fact]
    public void WordRibbonSaves()
    {
        Word.Application word = new Word.Application();
        word.Documents.Open(NewFile("Lettre.docx"));
        Action[] press = Buttons(Start<WordAddIn::DravaRio.ThisAddIn>(word), "save");
        Dialogs.Run(press[0], Dialogs.Close<WordAddIn::DravaRio.SaveDocument>());
    }

    [Fact]
    public void PowerPointRibbonOpensAndSaves()
    {
        PowerPoint.Application powerPoint = new PowerPoint.Application();
        powerPoint.Presentations.Open(NewFile("Offre.pptx"));
        Action[] press = Buttons(Start<PowerPointAddIn::PrileLix.ThisAddIn>(powerPoint), "open", "save");
        Dialogs.Run(press[0], Dialogs.Close<PowerPointAddIn::PrileLix.OpenDocument>());
        Dialogs.Run(press[1], Dialogs.Close<PowerPointAddIn::PrileLix.SaveDocument>());
    }

    [Fact]
    public void ExcelRibbonSavesAndOpensHelp()
    {
        Excel.Application excel = new Excel.Application();
        excel.Workbooks.Open(NewFile("Budget.xlsx"));
        var addIn = Start<ExcelAddIn::BeldaTor.ThisAddIn>(excel);
        Action[] press = Buttons(addIn, "save", "help");
        Dialogs.Run(press[0], Dialogs.Close<ExcelAddIn::BeldaTor.SaveDocument>());
        // The help address comes from the store; opening it needs a browser, which Mono can't start.
        Exception error = Record.Exception(press[1]);
        Assert.True(error == null || error is Win32Exception, error?.ToString());

        // That address is the store's, built from the user and the button's page as they were sent.
        XElement ui = XElement.Parse(Ribbon(addIn).GetCustomUI("ribbon"));
        var help = new ExcelAddIn::BeldaTor.Help((string)ui.Descendants(ui.Name.Namespace + "button").Last().Attribute("tag"));
        Assert.Equal(Url + "help?coCode=JDU&coLg=FR&guid=" + Get<string>(help, "guid") + "&page=" + Get<string>(help, "page"), help.getUrlHelp(addIn.user));
    }
}
