using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Net.Sockets;
using System.Reflection;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Runtime.InteropServices;

namespace MIVEZA.TreeView
{
	[Serializable, ComVisible(false)]
	public class ToolboxItem : System.Drawing.Design.ToolboxItem, IDisposable 
	{
		private string displayName;
		private Bitmap bitmap;
		private unsafe void* hBmp;
		private string typeName;
		private AssemblyName assemblyName;

		[DllImport("user32.dll", EntryPoint = "LoadBitmapW", CharSet = CharSet.Unicode)]
		private static extern unsafe void* LoadBitmap(IntPtr hInstance, IntPtr bitmapName);

		[DllImport("gdi32.dll")]
		private static extern unsafe int DeleteObject(void* hObject);

		public unsafe ToolboxItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			this.Deserialize(info,context);
			IntPtr hInstance = Marshal.GetHINSTANCE(typeof(MIVEZA.TreeView.ToolboxItem).Module);
			if ((hBmp = LoadBitmap(hInstance, new IntPtr(116))) != null) {
				unsafe {
				IntPtr bitmapHandle = (IntPtr) hBmp;
					this.bitmap = Image.FromHbitmap(bitmapHandle);
				}
			}
		}

		public unsafe ToolboxItem(System.Type type) :	base(type) 
		{
			IntPtr hInstance = Marshal.GetHINSTANCE(typeof(MIVEZA.TreeView.ToolboxItem).Module);
			if ((hBmp = LoadBitmap(hInstance, new IntPtr(116))) != null) {
				unsafe {
				IntPtr bitmapHandle = (IntPtr) hBmp;
					this.bitmap = Image.FromHbitmap(bitmapHandle);
				}
			}
		}

		public unsafe ToolboxItem()
		{ 
			IntPtr hInstance = Marshal.GetHINSTANCE(typeof(MIVEZA.TreeView.ToolboxItem).Module);
			if ((hBmp = LoadBitmap(hInstance, new IntPtr(116))) != null) {
				unsafe {
				IntPtr bitmapHandle = (IntPtr) hBmp;
					this.bitmap = Image.FromHbitmap(bitmapHandle);
				}
			}
		}

		protected virtual void Dispose(bool disposing) 
		{
			if (disposing) {
				ReleaseBitmap();
			}
		}

		private void ReleaseBitmap() 
		{
			unsafe {
				if (hBmp != null) {
					DeleteObject(hBmp);
					hBmp = null;
				}
			}
			if (bitmap != null) 
			{
				bitmap.Dispose();
				bitmap = null;
			}
		}

		public new string DisplayName
		{
			get
			{
				return "B&R TreeView Control";
			}
		}

		public new Bitmap Bitmap
		{
			get 
			{
				return this.bitmap;
			}
		}

		public new string TypeName
		{
			get
			{
				return "MIVEZA.TreeView.Control";
			}
		}

		public new AssemblyName AssemblyName
		{
			get
			{
				return typeof(MIVEZA.TreeView.ToolboxItem).Assembly.GetName();
			}
		}

		public void Dispose() 
		{
			Dispose(true);
			GC.SuppressFinalize(this);			
		}		
	}
}
