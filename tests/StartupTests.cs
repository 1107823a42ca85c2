/*
 * Starts each add-in on a fresh host application and checks what startup takes from the registry
 * and the store: the user, the isPrest flag, the server address and token, and the GED folder. It
 * also covers the offline warning shown when the configured database refuses logon.
 */
extern alias ExcelAddIn;
extern alias PowerPointAddIn;
extern alias WordAddIn;

using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

public class StartupTests : HostTest
{
    [Fact]
    public void StartupReadsItsKeyLoadsTheUserAndAppliesIsPrest()
    {
        Registry.SetValue(ExcelKey, "isPrest", true);
        var excel = Start<ExcelAddIn::BeldaTor.ThisAddIn>(new Excel.Application());
        Assert.Equal("JDU", excel.user.col_Code);
        Assert.True(excel.user.isPrestation);
        // gedPath is GED under the temp folder with a trailing separator, and it exists after
        // startup.
        Assert.Equal(Path.Combine(Path.GetTempPath(), "GED") + Path.DirectorySeparatorChar, excel.gedPath);
        Assert.True(Directory.Exists(excel.gedPath));

        // A store that refuses the token leaves an empty user, isPrest still applied.
        Registry.SetValue(ExcelKey, "token", "wrong");
        // The PowerPoint add-in reads the same key as Excel, so the wrong token set there reaches
        // it.
        var powerPoint = Start<PowerPointAddIn::PrileLix.ThisAddIn>(new PowerPoint.Application());
        Assert.Null(powerPoint.user.col_Code);
        Assert.True(powerPoint.user.isPrestation);

        // Word has a key of its own; without it, the defaults hold.
        Registry.CurrentUser.DeleteSubKeyTree("Software\\Sample Vendor");
        // Deleting that tree removes the key HostTest set for Word.
        var word = Start<WordAddIn::DravaRio.ThisAddIn>(new Word.Application());
        Assert.Equal("http://localhost:8080/", word.smacUrl);
        Assert.Equal("", word.token);
    }

    [Fact]
    public void OfflineWarningShowsUntilTurnedOff()
    {
        // A database server that accepts and drops every connection cannot be logged on to.
        TcpListener database = new TcpListener(IPAddress.Loopback, 0);
        database.Start();
        // A background thread, so the endless accept loop does not keep the test run alive.
        new Thread(() => { while (true) database.AcceptTcpClient().Close(); }) { IsBackground = true }.Start();
        string config = NewFile("config.ini");
        File.WriteAllText(config, "[Database1]\nServerName=localhost," + ((IPEndPoint)database.LocalEndpoint).Port + "\nDatabase=ged\nLogId=u\nLogPass=p\n[Settings]\nDataBase=Database1\n");
        // Startup looks for the database named in this file.
        Registry.SetValue(ExcelKey, "configFile", config);

        Dialogs.Run(() => Start<ExcelAddIn::BeldaTor.ThisAddIn>(new Excel.Application()), form =>
        {
            Assert.IsType<ExcelAddIn::BeldaTor.FormOffline>(form);
            Assert.Contains(Url, Get<System.Windows.Forms.Label>(form, "lblInfo").Text);
            Get<System.Windows.Forms.CheckBox>(form, "chkDisable").Checked = true;
            Click(form, "button1_Click");
        });
        // Ticking chkDisable stores the string "False" under the parent key, not under GED.
        Assert.Equal("False", Registry.GetValue("HKEY_CURRENT_USER\\Software\\Top System", "showOfflineAlertGed", null));
        // No handlers are given, so Dialogs.Run fails if the warning shows again.
        Dialogs.Run(() => Start<ExcelAddIn::BeldaTor.ThisAddIn>(new Excel.Application()));
        database.Stop();
    }

    [Fact]
    public void NoOfflineCheckWithoutConfigFile()
    {
        Registry.SetValue(ExcelKey, "configFile", Path.Combine(Folder, "missing.ini"));
        // Without the file, startup shows no dialog at all.
        Dialogs.Run(() => Start<ExcelAddIn::BeldaTor.ThisAddIn>(new Excel.Application()));
    }
}
