namespace PrileLix.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("PrileLix.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap ico_search
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ico_search"); }
        }

        internal static global::System.Drawing.Bitmap loading
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("loading"); }
        }
    }
}
