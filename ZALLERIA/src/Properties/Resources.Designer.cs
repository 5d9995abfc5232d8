using System.Drawing;
using System.Globalization;
using System.Resources;

namespace ZALLERIA.Properties
{
    /// <summary>
    /// Die Bilder aus Properties/Resources.resx (Ressource "RSW.Properties.Resources").
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("RSW.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap ExpandAllGroupsButton
        {
            get { return (Bitmap)ResourceManager.GetObject("ExpandAllGroupsButton", Culture); }
        }

        internal static Bitmap CollapseAllGroupsButton
        {
            get { return (Bitmap)ResourceManager.GetObject("CollapseAllGroupsButton", Culture); }
        }
    }
}
