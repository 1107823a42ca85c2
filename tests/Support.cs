using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Win32;
using Xunit;

// The tests share the registry, the GED folder and the WinForms thread: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A ribbon button as the host hands it to the callbacks.</summary>
public class RibbonButton : IRibbonControl
{
    public RibbonButton(string id, string tag = null)
    {
        Id = id;
        Tag = tag;
    }

    public string Id { get; }
    public string Tag { get; }
}

/// <summary>
/// Each test gets its own document store stand-in on a free port, and the add-ins' registry
/// settings pointing at it.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected const string ExcelKey = "HKEY_CURRENT_USER\\Software\\Top System\\GED";
    protected const string WordKey = "HKEY_CURRENT_USER\\Software\\Sample Vendor\\GED";
    protected const string Token = "test-token";
    /// <summary>What Mono's WebClient says when the store is not listening.</summary>
    protected const string Refused = "Error: ConnectFailure (Connection refused)";
    protected readonly GedServer.GedServer Store;
    protected readonly string Url;
    protected readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "GedTests", Guid.NewGuid().ToString())).FullName;
    private readonly System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;

    protected HostTest()
    {
        ClearSettings();
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        Store = new GedServer.GedServer(Url, Token);
        Store.Start();
        foreach (string key in new[] { ExcelKey, WordKey })
        {
            Registry.SetValue(key, "smacUrl", Url);
            Registry.SetValue(key, "token", Token);
        }
    }

    public void Dispose()
    {
        Store.Stop();
        ClearSettings();
        System.Threading.Thread.CurrentThread.CurrentCulture = culture;
    }

    private static void ClearSettings()
    {
        Registry.CurrentUser.DeleteSubKeyTree("Software\\Top System", false);
        Registry.CurrentUser.DeleteSubKeyTree("Software\\Sample Vendor", false);
    }

    /// <summary>Starts a part's add-in as its host does.</summary>
    protected static T Start<T>(object application) where T : new()
    {
        T addIn = new T();
        typeof(T).GetField("Application").SetValue(addIn, application);
        typeof(T).Assembly.GetType(typeof(T).Namespace + ".Globals").GetProperty("ThisAddIn", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, addIn);
        Call(addIn, "ThisAddIn_Startup", null, EventArgs.Empty);
        return addIn;
    }

    protected static IRibbonExtensibility Ribbon(object addIn)
    {
        return (IRibbonExtensibility)Call(addIn, "CreateRibbonExtensibilityObject");
    }

    /// <summary>Calls a method, private ones included, and rethrows what it throws.</summary>
    protected static object Call(object target, string method, params object[] args)
    {
        try
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
        }
        catch (TargetInvocationException ex)
        {
            throw ex.InnerException;
        }
    }

    protected static T Get<T>(object form, string field)
    {
        return (T)form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(form);
    }

    /// <summary>Clicks a form's button by calling the handler it is wired to.</summary>
    protected static void Click(Form form, string handler)
    {
        Call(form, handler, form, EventArgs.Empty);
    }

    /// <summary>A document file in this test's own folder.</summary>
    protected string NewFile(string name)
    {
        string path = Path.Combine(Folder, name);
        File.WriteAllText(path, "content of " + name);
        return path;
    }

    /// <summary>Stores a new file of that case in the store, as an upload does; returns its uuid.</summary>
    protected string Upload(string name, string caseCode, string folder)
    {
        using (WebClient client = new WebClient())
        {
            client.Headers.Add("x-token", Token);
            byte[] answer = client.UploadFile(Url + "api/document?entity=affaire&entity_id=" + caseCode + "&idtecode=" + folder, NewFile(name));
            return (string)Newtonsoft.Json.Linq.JObject.Parse(System.Text.Encoding.UTF8.GetString(answer))["document_uuid"];
        }
    }

    /// <summary>Those fields of a stored document, joined by "|".</summary>
    protected static string Stored(Newtonsoft.Json.Linq.JObject document, params string[] keys)
    {
        return string.Join("|", keys.Select(k => (string)document[k]));
    }

    /// <summary>Sets the Comments property and custom ones given as name=value.</summary>
    protected static void SetProperties(object builtin, object custom, string comments, params string[] properties)
    {
        ((DocumentProperties)builtin).Add("Comments", comments);
        foreach (string property in properties)
        {
            ((DocumentProperties)custom).Add(property.Split('=')[0], property.Substring(property.IndexOf('=') + 1));
        }
    }
}

/// <summary>
/// Modal dialogs block the thread that shows them, so they are answered from a timer on that
/// thread: each form the action opens is handed, in order, to the next handler, which closes it.
/// </summary>
public static class Dialogs
{
    public static void Run(Action action, params Action<Form>[] handlers)
    {
        HashSet<Form> seen = new HashSet<Form>();
        List<string> failures = new List<string>();
        int next = 0;
        using (Timer timer = new Timer { Interval = 100 })
        {
            timer.Tick += (sender, e) =>
            {
                // The newest form only: one shown from another's Load is above it.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !seen.Contains(f));
                if (form != null && seen.Add(form))
                {
                    Action<Form> handler = next < handlers.Length ? handlers[next++] : f => failures.Add("unexpected dialog " + f.GetType().Name + ": " + Text(f));
                    form.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            handler(form);
                        }
                        catch (Exception ex)
                        {
                            failures.Add(ex.ToString());
                        }
                        if (!form.IsDisposed && form.Visible && failures.Count > 0)
                        {
                            form.Close();
                        }
                    }));
                }
            };
            timer.Start();
            action();
        }
        Assert.Empty(failures);
        Assert.Equal(handlers.Length, next);
    }

    /// <summary>The text of a message box, or the title of any other form.</summary>
    public static string Text(Form form)
    {
        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
        return text != null ? (string)text.GetValue(form) : form.Text;
    }

    /// <summary>A handler that checks the dialog's type and closes it.</summary>
    public static Action<Form> Close<T>() where T : Form
    {
        return form =>
        {
            Assert.IsType<T>(form);
            form.Close();
        };
    }

    /// <summary>A handler that checks a message box's text and closes it.</summary>
    public static Action<Form> Message(string text)
    {
        return form =>
        {
            Assert.Equal(text, Text(form));
            form.Close();
        };
    }
}
