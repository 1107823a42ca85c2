// Stand-in for Microsoft.Office.Core (Office's shared library), which is not to be had here:
// only the members that the add-ins and the host stand-in call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
        msoTriStateMixed = -2
    }

    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public interface IRibbonUI
    {
    }

    public interface IRibbonControl
    {
        string Id { get; }
        string Tag { get; }
    }

    public class DocumentProperty
    {
        public string Name { get; set; }
        public dynamic Value { get; set; }
    }

    /// <summary>
    /// Properties of a document, kept in memory; an absent one reads as "".
    /// </summary>
    public class DocumentProperties : IEnumerable
    {
        private readonly List<DocumentProperty> properties = new List<DocumentProperty>();

        public DocumentProperty this[object Index]
        {
            get { return properties.Find(p => p.Name == (string)Index) ?? new DocumentProperty { Name = (string)Index, Value = "" }; }
        }

        public DocumentProperty Add(string Name, object Value)
        {
            properties.RemoveAll(p => p.Name == Name);
            DocumentProperty property = new DocumentProperty { Name = Name, Value = Value };
            properties.Add(property);
            return property;
        }

        public IEnumerator GetEnumerator()
        {
            return properties.GetEnumerator();
        }
    }

    /// <summary>
    /// What a document of the stand-in hosts is: a file, with its properties in memory. A native
    /// save writes the file to the new path and moves the document there; an export writes a copy.
    /// </summary>
    public abstract class FileDocument
    {
        internal Action<FileDocument> closed;
        internal readonly DocumentProperties builtin = new DocumentProperties();
        internal readonly DocumentProperties custom = new DocumentProperties();

        public string FullName { get; private set; }

        protected FileDocument(string path)
        {
            FullName = Path.GetFullPath(path);
        }

        protected void Write(object path, bool native)
        {
            string target = Path.GetFullPath((string)path);
            if (target != FullName)
            {
                File.Copy(FullName, target, true);
            }
            if (native)
            {
                FullName = target;
            }
        }

        protected void CloseFile()
        {
            closed(this);
        }
    }

    /// <summary>
    /// The open documents of a stand-in host; the last one opened is the active one.
    /// </summary>
    public abstract class FileDocuments<T> where T : FileDocument
    {
        public T Active { get; private set; }

        protected T Opened(T document)
        {
            document.closed = d => { if (Active == d) Active = null; };
            return Active = document;
        }
    }
}
