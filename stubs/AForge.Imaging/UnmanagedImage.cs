// Stand-in for AForge.Imaging's UnmanagedImage: pixel data in memory, with only the members HomographyWarp calls.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace AForge.Imaging
{
	public class UnmanagedImage
	{
		public IntPtr ImageData { get; private set; }

		public int Width { get; private set; }

		public int Height { get; private set; }

		public int Stride { get; private set; }

		public PixelFormat PixelFormat { get; private set; }

		/// <summary>
		/// Wraps locked bitmap data; it stays valid while the bitmap is locked.
		/// </summary>
		public UnmanagedImage(BitmapData bitmapData)
		{
			ImageData = bitmapData.Scan0;
			Width = bitmapData.Width;
			Height = bitmapData.Height;
			Stride = bitmapData.Stride;
			PixelFormat = bitmapData.PixelFormat;
		}

		/// <summary>
		/// Copies the bitmap's pixels into memory of its own, so the result outlives the bitmap.
		/// </summary>
		public static UnmanagedImage FromManagedImage(Bitmap image)
		{
			BitmapData data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, image.PixelFormat);
			try
			{
				UnmanagedImage result = new UnmanagedImage(data);
				byte[] pixels = new byte[data.Stride * data.Height];
				Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
				result.ImageData = Marshal.AllocHGlobal(pixels.Length);
				Marshal.Copy(pixels, 0, result.ImageData, pixels.Length);
				return result;
			}
			finally
			{
				image.UnlockBits(data);
			}
		}
	}
}
