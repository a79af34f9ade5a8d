using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using AForge.Imaging;
using NorviVia.Imaging.Filters;
using Xunit;

namespace NorviVia.Tests
{
  public class HomographyWarpTests
  {
    [Fact]
    public void KnownQuadrilateralGivesDestinationSizeAndCorners()
    {
      var corners = new List<PointF> { new PointF(0, 0), new PointF(30, 0), new PointF(30, 30), new PointF(0, 30) };

      var warp = HomographyWarp.CalculateHomography(60, 60, 1, 61, 61, corners);

      Assert.Equal(120, warp.DestinationWidth);
      Assert.Equal(120, warp.DestinationHeight);
      var expected = new[] { new PointF(0, 0), new PointF(60, 0), new PointF(60, 60), new PointF(0, 60) };
      for (int i = 0; i < 4; i++)
      {
        Assert.Equal(expected[i].X, warp.TransformedPoints[i].X, 2);
        Assert.Equal(expected[i].Y, warp.TransformedPoints[i].Y, 2);
      }
    }

    [Fact]
    public void ApplyPutsSourceColoursWhereTheMappingSendsThemAndLeavesOutsidePixelsUnwritten()
    {
      // The left half of the source is red, the right half blue; the quadrilateral is a square
      // turned by 45 degrees around the picture's centre, so the output is the source turned back.
      var source = new Bitmap(100, 100, PixelFormat.Format24bppRgb);
      using (var graphics = Graphics.FromImage(source))
      {
        graphics.FillRectangle(Brushes.Red, 0, 0, 50, 100);
        graphics.FillRectangle(Brushes.Blue, 50, 0, 50, 100);
      }
      var corners = new List<PointF> { new PointF(50, 10), new PointF(90, 50), new PointF(50, 90), new PointF(10, 50) };
      float side = (float)(40 * Math.Sqrt(2));
      var warp = HomographyWarp.CalculateHomography(side, side, 1, 100, 100, corners);

      var data = source.LockBits(new Rectangle(0, 0, 100, 100), ImageLockMode.ReadOnly, source.PixelFormat);
      UnmanagedImage result = warp.Apply(new UnmanagedImage(data));
      source.UnlockBits(data);

      PointF[] t = warp.TransformedPoints.ToArray();
      // Source corner 1 (90,50) lies in the blue half, corner 3 (10,50) in the red half.
      Assert.Equal(Color.Blue.ToArgb(), PixelAt(result, (int)t[1].X - 5, (int)t[1].Y + 5));
      Assert.Equal(Color.Red.ToArgb(), PixelAt(result, (int)t[3].X + 5, (int)t[3].Y - 5));
      // The output's corner maps outside the source and stays as it was created: black.
      Assert.Equal(Color.Black.ToArgb(), PixelAt(result, 0, 0));
      Assert.Equal(Color.Black.ToArgb(), PixelAt(result, result.Width - 1, result.Height - 1));
    }

    private static int PixelAt(UnmanagedImage image, int x, int y)
    {
      int offset = y * image.Stride + x * 3;
      return Color.FromArgb(Marshal.ReadByte(image.ImageData, offset + 2), Marshal.ReadByte(image.ImageData, offset + 1), Marshal.ReadByte(image.ImageData, offset)).ToArgb();
    }
  }
}
