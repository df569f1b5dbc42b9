namespace RotameterTools.Properties
{
    /// <summary>
    /// Строго типизированные ресурсы (Resources.resx)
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
                    resourceMan = new global::System.Resources.ResourceManager("RotameterTools.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap switch_off
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("switch_off"); }
        }

        internal static global::System.Drawing.Bitmap switch_on
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("switch_on"); }
        }
    }
}
