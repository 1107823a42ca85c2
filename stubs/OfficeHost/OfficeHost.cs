// Stand-in for the Office host programs (Word, Excel, PowerPoint), which don't run here: it opens
// a file as the active document, loads one add-in as its host does and shows the add-in's ribbon
// buttons in a window.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace OfficeHost
{
    public class OfficeHost : Form
    {
        private readonly Label documentName = new Label { Dock = DockStyle.Top, Height = 30, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
        private readonly FlowLayoutPanel ribbonBar = new FlowLayoutPanel { Dock = DockStyle.Fill };
        private Func<FileDocument> activeDocument;
        private IRibbonExtensibility ribbon;

        [STAThread]
        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: OfficeHost word|excel|powerpoint FILE [Comments=text] [name=value ...]");
                Environment.Exit(2);
            }
            Application.Run(new OfficeHost(args[0].ToLowerInvariant(), args[1], args.Skip(2).ToArray()));
        }

        public OfficeHost(string host, string file, string[] properties)
        {
            Text = host + " (stand-in)";
            ClientSize = new System.Drawing.Size(480, 110);
            Controls.Add(ribbonBar);
            Controls.Add(documentName);
            switch (host)
            {
                case "word":
                    Word.Application word = new Word.Application();
                    Word.Document document = word.Documents.Open(file);
                    activeDocument = () => word.ActiveDocument;
                    LoadAddIn(word, "DravaRio", "Microsoft.Word.Document", document.BuiltInDocumentProperties, document.CustomDocumentProperties, properties);
                    break;
                case "excel":
                    Excel.Application excel = new Excel.Application();
                    Excel.Workbook workbook = excel.Workbooks.Open(file);
                    activeDocument = () => excel.ActiveWorkbook;
                    LoadAddIn(excel, "BeldaTor", "Microsoft.Excel.Workbook", workbook.BuiltinDocumentProperties, workbook.CustomDocumentProperties, properties);
                    break;
                case "powerpoint":
                    PowerPoint.Application powerPoint = new PowerPoint.Application();
                    PowerPoint.Presentation presentation = powerPoint.Presentations.Open(file);
                    activeDocument = () => powerPoint.ActivePresentation;
                    LoadAddIn(powerPoint, "PrileLix", "Microsoft.PowerPoint.Presentation", presentation.BuiltInDocumentProperties, presentation.CustomDocumentProperties, properties);
                    break;
                default:
                    throw new ArgumentException("host: word, excel or powerpoint");
            }
        }

        /// <summary>
        /// Sets the document's properties (Comments is the built-in one), then starts the part's
        /// add-in and builds one button per ribbon button.
        /// </summary>
        private void LoadAddIn(object application, string part, string ribbonId, object builtin, object custom, string[] properties)
        {
            foreach (string property in properties)
            {
                string name = property.Split('=')[0];
                ((DocumentProperties)(name == "Comments" ? builtin : custom)).Add(name, property.Substring(name.Length + 1));
            }

            Assembly assembly = Assembly.Load(part);
            Type type = assembly.GetType(part + ".ThisAddIn");
            object addIn = Activator.CreateInstance(type);
            type.GetField("Application").SetValue(addIn, application);
            assembly.GetType(part + ".Globals").GetProperty("ThisAddIn", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, addIn);
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Office's VSTO runtime sets up the add-in and raises its Startup event; here
            // Application and Globals.ThisAddIn are set by reflection, and the ThisAddIn_Startup
            // handler is invoked directly, with this window as sender.
            type.GetMethod("ThisAddIn_Startup", any).Invoke(addIn, new object[] { this, EventArgs.Empty });
            ribbon = (IRibbonExtensibility)type.GetMethod("CreateRibbonExtensibilityObject", any).Invoke(addIn, null);

            XElement ui = XElement.Parse(ribbon.GetCustomUI(ribbonId));
            Callback((string)ui.Attribute("onLoad"), new RibbonUI());
            // Only button elements become controls, and only their label, id, tag and onAction are
            // read; Office also renders other ribbon controls and calls callbacks such as getLabel
            // or getEnabled.
            foreach (XElement button in ui.Descendants(ui.Name.Namespace + "button"))
            {
                Button control = new Button { Text = (string)button.Attribute("label"), AutoSize = true };
                RibbonControl ribbonControl = new RibbonControl((string)button.Attribute("id"), (string)button.Attribute("tag"));
                string onAction = (string)button.Attribute("onAction");
                control.Click += (sender, e) => Callback(onAction, ribbonControl);
                ribbonBar.Controls.Add(control);
            }
            ShowDocumentName();
        }

        /// <summary>Calls the ribbon's method of that name; what it throws shows in a message box.</summary>
        private void Callback(string method, object argument)
        {
            if (method == null)
            {
                return;
            }
            try
            {
                ribbon.GetType().GetMethod(method).Invoke(ribbon, new[] { argument });
            }
            catch (TargetInvocationException ex)
            {
                // Office does not show exceptions from ribbon callbacks unless add-in interface
                // errors are turned on; here the inner exception's message is shown.
                MessageBox.Show(ex.InnerException.Message, Text);
            }
            ShowDocumentName();
        }

        private void ShowDocumentName()
        {
            FileDocument document = activeDocument();
            documentName.Text = document == null ? "(aucun document)" : Path.GetFileName(document.FullName);
        }

        private class RibbonUI : IRibbonUI
        {
        }

        private class RibbonControl : IRibbonControl
        {
            public RibbonControl(string id, string tag)
            {
                Id = id;
                Tag = tag;
            }

            public string Id { get; }
            public string Tag { get; }
        }
    }
}
