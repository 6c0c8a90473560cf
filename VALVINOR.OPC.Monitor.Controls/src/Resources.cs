/*
 * Builds one shared ImageList from named bitmaps in the project resources, makes each bitmap
 * transparent using the colour of one sampled pixel, and hands it out whole, by index, or copied
 * into another image list. Icons, GetBitmap and AddIconsToImageList all call LoadIcons first, so
 * whichever runs first fills the list and later calls reuse it. An image's index is its position
 * in the load order, so any caller choosing images by number depends on that order. GetIcon does
 * not use the list; it reads an Icon straight from the resources.
 */
using System;
using System.Windows;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace VALVINOR.OPC.Monitor.Controls
{
	/// <summary>
	/// Access class for controls icons
	/// </summary>
	internal static class Resources
	{
		/// <summary>
		/// Image list containing all icons
		/// </summary>
		private static ImageList icons;

		/// <summary>
		/// Access to ImageList object
		/// </summary>
		public static System.Windows.Forms.ImageList Icons
		{
			get
			{
				// The first access fills the list; every later access returns the same ImageList
				// instance, so changes made through it are seen by every other user of this class.
				LoadIcons();
				return icons; 
			}
		}

		/// <summary>
		/// Get Icon by name
		/// </summary>
		/// <param name="Name">Name of the icon</param>
		/// <returns>Icon or null</returns>
		public static System.Drawing.Icon GetIcon(string Name)
		{
			// A new resource manager is created on every call, so nothing is cached for icons as
			// it is for bitmaps.
			ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Properties.Resources));
			// The as cast yields null when the named resource is not an Icon, for example when it
			// is one of the bitmaps loaded below.
			return resources.GetObject(Name) as System.Drawing.Icon;
		}

		/// <summary>
		/// Get Bitmap by index
		/// </summary>
		/// <param name="Index">Image index</param>
		/// <returns>Bitmap or null</returns>
		public static Bitmap GetBitmap(int Index)
		{
			LoadIcons();
			// Index is the load position, e.g. 0 is img_default and 28 is img_new. Only the as
			// cast can produce null here; an index outside the collection's range is handled by
			// the collection itself.
			return icons.Images[Index] as Bitmap;
		}

		/// <summary>
		/// Replace the images of the given image list by all icons
		/// </summary>
		/// <param name="imageList">Image list to be filled</param>
		public static void AddIconsToImageList(ImageList imageList)
		{
			LoadIcons();
			// Clearing first makes the target's indexes identical to this list's; without it the
			// icons would be appended after existing images and every index used by callers would
			// be shifted.
			imageList.Images.Clear();
			foreach (System.Drawing.Image image in icons.Images)
			{
				// Images are added in collection order, which keeps index 0 as img_default in the
				// target too.
				imageList.Images.Add(image);
			}
		}

		/// <summary>
		/// Load all icons
		/// </summary>
		private static void LoadIcons()
		{
			// Loading happens only while icons is null. Since icons is assigned before any image
			// is added, an exception part way through leaves a partly filled list that later calls
			// will not try to reload.
			if (icons == null)
			{
				icons = new ImageList();
				// Even transparent Bitmaps cannot handle alpha blending -> manual transparent (necessary to get the right background when selected).
				// This fails for non transparent Bitmaps !!!

				Bitmap img;
				// Manual transparent -> background \ foreground (selected)
				ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Properties.Resources));

				// MakeTransparent treats every pixel matching the colour at column 0, row 0 as
				// background. Each bitmap is sampled separately, so images with different corner
				// colours still work. Index 0 is img_default.
				img = (Bitmap)resources.GetObject("img_default"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_server"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_server_online"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_server_offline"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_server_error"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				// For img_server_add and img_server_remove the background colour is sampled at
				// column 0, row 15 instead of the top-left corner.
				img = (Bitmap)resources.GetObject("img_server_add"); img.MakeTransparent(img.GetPixel(0, 15)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_server_remove"); img.MakeTransparent(img.GetPixel(0, 15)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_folder"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_folder_idle"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_folder_active"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_folder_error"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_folder_add"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_item"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_item_error"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_item_add"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_property"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_property_error"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_alarm_active"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_alarm_quit"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_alarm_not_quit"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_alarm_reset"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_alarm_event"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_page_items"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_page_alarms"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_page_events"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_page_history"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_output_control"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				// Lines from img_default to img_properties_window add 28 images, indexes 0 to 27.
				img = (Bitmap)resources.GetObject("img_properties_window"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);

				// The second block starts at index 28 with img_new and ends at index 49 with
				// img_format_string.
				img = (Bitmap)resources.GetObject("img_new"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_open"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_save"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_print"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_cut"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_copy"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_paste"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_find"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_find_next"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_find_prev"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_delete"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_help"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_collapse_all"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_expand_all"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_acknowledge"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				// img_clear_list takes its background colour from column 15, row 0, the only image
				// sampled there.
				img = (Bitmap)resources.GetObject("img_clear_list"); img.MakeTransparent(img.GetPixel(15, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_export"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_format_binary"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_format_octal"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_format_decimal"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_format_hexadecimal"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_format_string"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);

				// The expand and collapse images take indexes 50 to 53.
				img = (Bitmap)resources.GetObject("img_expand_selected"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_collapse_selected"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_expand_children"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
				img = (Bitmap)resources.GetObject("img_collapse_children"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);


				// img_wait is the last image, index 54, giving 55 images in total. Adding new
				// images after this line keeps every existing index valid, while inserting one
				// earlier shifts all images that follow.
				img = (Bitmap)resources.GetObject("img_wait"); img.MakeTransparent(img.GetPixel(0, 0)); icons.Images.Add(img);
			}
		}
	}

}
