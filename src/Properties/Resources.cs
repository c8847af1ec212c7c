using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Market_Customers.Properties
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[DebuggerNonUserCode]
	public class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("Market_Customers.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		public static Bitmap add => (Bitmap)ResourceManager.GetObject("add", resourceCulture);

		public static Bitmap btn_google_dark_focus_mdpi_9 => (Bitmap)ResourceManager.GetObject("btn_google_dark_focus_mdpi.9", resourceCulture);

		public static Bitmap btn_google_light_disabled_mdpi_9 => (Bitmap)ResourceManager.GetObject("btn_google_light_disabled_mdpi.9", resourceCulture);

		public static Bitmap btn_google_signin_dark_focus_web => (Bitmap)ResourceManager.GetObject("btn_google_signin_dark_focus_web", resourceCulture);

		public static Bitmap btn_google_signin_dark_focus_web1 => (Bitmap)ResourceManager.GetObject("btn_google_signin_dark_focus_web1", resourceCulture);

		public static Bitmap coins => (Bitmap)ResourceManager.GetObject("coins", resourceCulture);

		public static Bitmap contacts => (Bitmap)ResourceManager.GetObject("contacts", resourceCulture);

		public static Bitmap Create => (Bitmap)ResourceManager.GetObject("Create", resourceCulture);

		public static Bitmap database => (Bitmap)ResourceManager.GetObject("database", resourceCulture);

		public static Bitmap Date => (Bitmap)ResourceManager.GetObject("Date", resourceCulture);

		public static Bitmap Download => (Bitmap)ResourceManager.GetObject("Download", resourceCulture);

		public static Bitmap folder => (Bitmap)ResourceManager.GetObject("folder", resourceCulture);

		public static Bitmap google_btn => (Bitmap)ResourceManager.GetObject("google_btn", resourceCulture);

		public static Bitmap list => (Bitmap)ResourceManager.GetObject("list", resourceCulture);

		public static Bitmap Payment => (Bitmap)ResourceManager.GetObject("Payment", resourceCulture);

		public static Bitmap properties => (Bitmap)ResourceManager.GetObject("properties", resourceCulture);

		public static Bitmap Statistics => (Bitmap)ResourceManager.GetObject("Statistics", resourceCulture);

		public static Bitmap tran3 => (Bitmap)ResourceManager.GetObject("tran3", resourceCulture);

		internal Resources()
		{
		}
	}
}
