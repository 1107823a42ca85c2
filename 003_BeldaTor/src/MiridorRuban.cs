/*
 * Gives Office the ribbon definition and routes ribbon callbacks to the add-in. Office calls
 * GetCustomUI for the XML and Ribbon_Load to hand over the ribbon object kept in the ribbon field.
 * It calls OnAction for each control action, and that call is passed unchanged to
 * Globals.ThisAddIn.OnAction.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Office = Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;

namespace BeldaTor
{
    [ComVisible(true)]
    public class MiridorRuban : Office.IRibbonExtensibility
    {
        private Office.IRibbonUI ribbon;
        public MiridorRuban()
        {


        }
        public void OnAction(Office.IRibbonControl control)
        {
            Globals.ThisAddIn.OnAction(control);

        }
        #region IRibbonExtensibility Members

        public string GetCustomUI(string ribbonID)
        {
            return GetResourceText("BeldaTor.MiridorRuban.xml");

        }
        public void Ribbon_Load(Office.IRibbonUI ribbonUI)
        {
            this.ribbon = ribbonUI;
        }
        #endregion
        #region Helpers
        /// <summary>
        /// Finds the embedded resource by comparing names case-insensitively and returns its whole
        /// text. It returns null when no resource name matches, and GetCustomUI passes that null on
        /// to Office.
        /// </summary>
        private static string GetResourceText(string resourceName)
        {

            Assembly asm = Assembly.GetExecutingAssembly();
            string[] resourceNames = asm.GetManifestResourceNames();

            for (int i = 0; i < resourceNames.Length; ++i)
            {

                if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (StreamReader resourceReader = new StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
                    {

                        if (resourceReader != null)
                        {

                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            return null;
        }
        #endregion
    }
}
