using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Imaging;
using AForge.Imaging;

namespace NorviVia.Imaging.Filters
{
	/// <remarks>
	/// A homography describes the parameters for an image (or portion of an image) being transformed 
	/// and mapped into a rectilinear plane.
	/// </remarks>
	public class HomographyWarp
	{
		MatrixH _homography;
		MatrixH _homographyInv;
		int _left;
		int _right;
		int _top;
		int _bottom;
		int _offsetX = 0;
		int _offsetY = 0;
		List<PointF> _transformedPoints;

		/// <remarks>
		/// A private constructor is used, so that is internal to this class, in order to avoid possible issues
		/// if you forget to call 'PrecalculateHomography'. The method used to build this class (ie CalculateHomography)
		/// still calls that function.
		/// </remarks>
		private HomographyWarp()
		{

		}

		/// <summary>
		/// The factory method used to build this class.
		/// </summary>
		public static HomographyWarp CalculateHomography(float destWidth, float destHeight, float scale, int srcWidth, int srcHeight, List<PointF> srcCorners)
		{
			List<PointF> correlationPts = new List<PointF>();

			// Target corners form an axis-aligned rectangle anchored at the first source corner,
			// in the same order as srcCorners. For example, corner (10,20), size 100x50 and scale
			// 2 give (10,20), (210,20), (210,120), (10,120).
			correlationPts.Add(new PointF(srcCorners[0].X, srcCorners[0].Y));
			correlationPts.Add(new PointF(srcCorners[0].X + destWidth * scale, srcCorners[0].Y));
			correlationPts.Add(new PointF(srcCorners[0].X + destWidth * scale, srcCorners[0].Y + destHeight * scale));
			correlationPts.Add(new PointF(srcCorners[0].X, srcCorners[0].Y + destHeight * scale));
			HomographyWarp hw = new HomographyWarp();
			hw.PrecalculateHomography(srcCorners, correlationPts, srcWidth, srcHeight);
			return hw;
		}

		public List<PointF> TransformedPoints
		{
			get { return _transformedPoints; }
			set { _transformedPoints = value; }
		}

		public int DestinationWidth
		{
			get { return _right; }
		}

		public int DestinationHeight
		{
			get { return _bottom; }
		}

		/// <summary>
		/// Calculates the homography and its inverse, the destination extents and the transformed corner points.
		/// This allows the homography parameters to be precalculated once instead of each time the image is warped.
		/// </summary>
		///<param name="correlationPoints1">Points acquired from the image</param>
		///<param name="correlationPoints2">desired points corresponding to the points in correlation1</param>
		///<param name="width">Source width</param>
		///<param name="height">Source height</param>
		void PrecalculateHomography(List<PointF> correlationPoints1, List<PointF> correlationPoints2, int width, int height)
		{
			PointF[] srcPts = correlationPoints1.ToArray();
			PointF[] destPts = correlationPoints2.ToArray();
			MatrixH homography = Tools.Homography(srcPts, destPts);

			// find the bounds of destination extents
			List<PointF> srcPixelPoints = new List<PointF>();
			// Every source pixel is pushed through the homography to find the output extents, so
			// the cost grows with width times height.
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height; y++)
				{
					srcPixelPoints.Add(new PointF(x, y));
				}
			}

			PointF[] xfCoordinates = homography.TransformPoints(srcPixelPoints.ToArray());
			PointF[] xfBounds = homography.TransformPoints(srcPts);

			// These sentinels let the first transformed point set both bounds of each axis.
			_left = Int32.MaxValue;
			_right = Int32.MinValue;

			_top = Int32.MaxValue;
			_bottom = Int32.MinValue;

			foreach (PointF pt in xfCoordinates)
			{
				if (pt.X < _left) _left = (int)pt.X;
				if (pt.X > _right) _right = (int)pt.X;

				if ((int)pt.Y < _top) _top = (int)pt.Y;
				if ((int)pt.Y > _bottom) _bottom = (int)pt.Y;
			}

			// These offsets shift the mapped area so its minimum lands at zero. For example, a
			// left edge of -30 gives _offsetX = 30.
			_offsetX = -_left;
			_offsetY = -_top;

			// After the shift, _right and _bottom hold the span of the mapped area, which
			// DestinationWidth and DestinationHeight report.
			_right = _right - _left;
			_left = _left - _left;

			_bottom = _bottom - _top;
			_top = _top - _top;

			// The corners get the same shift as the pixels, so they are in output image
			// coordinates.
			for (int i = 0; i < xfBounds.Length; i++)
			{
				xfBounds[i].X += _offsetX;
				xfBounds[i].Y += _offsetY;
			}
			_transformedPoints = xfBounds.ToList<PointF>();
			_homography = homography;
			// The inverse drives backward mapping in Apply, so each output pixel gets exactly one
			// source sample.
			_homographyInv = homography.Inverse();
		}

		public static PixelFormat DestinationPixelFormat = PixelFormat.Format24bppRgb;

		/// <summary>
		/// Warps the source image based on homography XF parameters.
		/// </summary>
		///<param name="srcImage"></param>
		public unsafe UnmanagedImage Apply(UnmanagedImage srcImage)
		{
			PixelFormat pixelFormat = srcImage.PixelFormat;
			// The destination uses the source pixel format, so each channel is copied byte for
			// byte.
			Bitmap dstImage = new Bitmap(_right, _bottom, pixelFormat);

			BitmapData dstData = dstImage.LockBits(new Rectangle(0, 0, _right, _bottom), ImageLockMode.ReadWrite, pixelFormat);
			try
			{
				UnmanagedImage dstImg = new UnmanagedImage(dstData);
				int srcWidth = srcImage.Width;
				int srcHeight = srcImage.Height;
				int srcPixelSize = System.Drawing.Image.GetPixelFormatSize(srcImage.PixelFormat) / 8;
				int srcStride = srcImage.Stride;
				int dstPixelSize = System.Drawing.Image.GetPixelFormatSize(pixelFormat) / 8;
				int dstStride = dstImg.Stride;
				int dstOffset = dstStride - _right * dstPixelSize;
				byte* dst = (byte*)dstImg.ImageData.ToPointer();
				byte* src = (byte*)srcImage.ImageData.ToPointer();
				byte* dstBase = dst;
				int xMax = srcWidth - 1;
				int yMax = srcHeight - 1;
				System.Drawing.PointF[] dstPts = new System.Drawing.PointF[1];

				for (int dstY = 0; dstY < _bottom; dstY++)
				{
					// The row start is recomputed from the stride, which skips the padding at the
					// end of each row.
					dst = dstBase + dstY * dstStride;
					for (int dstX = 0; dstX < _right; dstX++)
					{
						// The offset is removed before inverse mapping to return to the unshifted
						// plane.
						dstPts[0].X = dstX - _offsetX;
						dstPts[0].Y = dstY - _offsetY;
						PointF[] xfPts = _homographyInv.TransformPoints(dstPts);
						double x = xfPts[0].X;
						double y = xfPts[0].Y;

						// integer pixel coordinates:
						// clip sample pixels to edge of image

						if (x >= 0 && y >= 0 && x < srcWidth && y < srcHeight)
						{
							int left = (int)x;
							// At the last column the right neighbour is clamped to the same pixel,
							// so the read never goes past the row. The same rule applies to the
							// bottom row.
							int right = left == xMax ? left : left + 1;
							// Weights come from the fractional part. For example, x = 3.25 gives
							// fRight = 0.25 and fLeft = 0.75.
							double fRight = (x - left);
							double fLeft = 1.0 - fRight;

							int top = (int)y;
							int bottom = top == yMax ? top : top + 1;
							double fBottom = (y - top);
							double fTop = 1.0 - fBottom;


							byte* src0 = src + top * srcStride;
							src0 += left * srcPixelSize;

							byte* src1 = src + top * srcStride;
							src1 += right * srcPixelSize;

							byte* src2 = src + bottom * srcStride;
							src2 += left * srcPixelSize;

							byte* src3 = src + bottom * srcStride;
							src3 += right * srcPixelSize;

							// for each color channel
							for (int i = 0; i < srcPixelSize; i++)
							{
								// combine 4 pixels
								*dst = (byte)(fTop * (fLeft * *src0 + fRight * *src1) + fBottom * (fLeft * *src2 + fRight * *src3));
								dst++;
								src0++;
								src1++;
								src2++;
								src3++;
							}
						}
						else
						{
							// Pixels that map outside the source are skipped and not written.
							dst += dstPixelSize;
						}
					}
					dst += dstOffset;
				}
			}
			finally
			{
				dstImage.UnlockBits(dstData);
			}
			using (dstImage)
			{
				return UnmanagedImage.FromManagedImage(dstImage);
			}
		}
	}
}
