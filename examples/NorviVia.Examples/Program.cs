/*
 * Command-line samples: i18n prints four localized resource strings, warp rectifies a
 * quadrilateral region of an image into a new PNG, and start launches the updater process with
 * optional flags. The exit code is 0 on success, 1 when starting the updater is refused, and 2 for
 * an unknown or malformed command.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using AForge.Imaging;
using NorviVia.i18n.Resources;
using NorviVia.Imaging.Filters;
using NorviVia.UpdateManager.V2;
using NorviVia.UpdateManager.V2.Exceptions;

namespace NorviVia.Examples
{
  public static class Program
  {
    public static int Main(string[] args)
    {
      switch (args.FirstOrDefault())
      {
        case "i18n":
          Console.WriteLine(ScaffoldFunctionsResources.BuildLadderButton);
          Console.WriteLine(ScaffoldFunctionsResources.BayDepth);
          Console.WriteLine(SecurityMessageResources.ButtonCancel);
          Console.WriteLine(SecurityMessageResources.InfoLicenseExpired);
          return 0;
        // warp needs exactly eleven arguments: the command, two file names and eight coordinates;
        // any other count falls through to the usage text. float.Parse follows the current
        // culture.
        case "warp" when args.Length == 11:
          return Warp(args[1], args[2], args.Skip(3).Select(float.Parse).ToArray());
        case "start":
          return Start(args.Skip(1).ToArray());
        default:
          Console.Error.WriteLine("usage: NorviVia.Examples.exe i18n");
          Console.Error.WriteLine("       NorviVia.Examples.exe warp IN.png OUT.png X1 Y1 X2 Y2 X3 Y3 X4 Y4");
          Console.Error.WriteLine("       NorviVia.Examples.exe start [/automaticupdate] [/minimized] [/localupdates]");
          return 2;
      }
    }

    private static int Warp(string input, string output, float[] coordinates)
    {
      var corners = new List<PointF>();
      // Pairs the coordinates into four corners in order, from (X1, Y1) to (X4, Y4).
      for (int i = 0; i < 8; i += 2)
      {
        corners.Add(new PointF(coordinates[i], coordinates[i + 1]));
      }

      using (var source = new Bitmap(input))
      {
        // The quadrilateral's top and left edges give the size of the rectified picture.
        float width = Distance(corners[0], corners[1]);
        // For corners 0 = (0,0) and 3 = (0,200) the height is 200; corner 2 does not enter the
        // size.
        float height = Distance(corners[0], corners[3]);
        var warp = HomographyWarp.CalculateHomography(width, height, 1, source.Width, source.Height, corners);
        Console.WriteLine("DestinationWidth {0}, DestinationHeight {1}", warp.DestinationWidth, warp.DestinationHeight);
        Console.WriteLine("TransformedPoints {0}", string.Join(" ", warp.TransformedPoints.Select(p => $"({p.X:0.##}, {p.Y:0.##})")));

        // The source is locked as 24-bit RGB for the warp and unlocked once the result exists.
        var data = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
        UnmanagedImage result = warp.Apply(new UnmanagedImage(data));
        source.UnlockBits(data);
        using (var bitmap = new Bitmap(result.Width, result.Height, result.PixelFormat))
        {
          var target = bitmap.LockBits(new Rectangle(0, 0, result.Width, result.Height), ImageLockMode.WriteOnly, result.PixelFormat);
          // The result's pixels go through a managed buffer of Stride × Height bytes into the new
          // bitmap's locked memory.
          var pixels = new byte[result.Stride * result.Height];
          Marshal.Copy(result.ImageData, pixels, 0, pixels.Length);
          Marshal.Copy(pixels, 0, target.Scan0, pixels.Length);
          bitmap.UnlockBits(target);
          bitmap.Save(output, ImageFormat.Png);
        }
      }

      Console.WriteLine("written {0}", output);
      return 0;
    }

    private static float Distance(PointF a, PointF b)
    {
      // Euclidean distance, so (0,0) to (3,4) gives 5.
      return (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
    }

    private static int Start(string[] flags)
    {
      try
      {
        // Each flag is on when its exact string appears anywhere among the arguments; unknown
        // flags are ignored.
        UpdateProcessHelper.StartUpdateManagerProcess(flags.Contains("/automaticupdate"), flags.Contains("/minimized"), flags.Contains("/localupdates"));
        Console.WriteLine("The updater was started.");
        return 0;
      }
      catch (UpdateException ex)
      {
        // Prints the exception type and the inner exception's message when there is one, otherwise
        // its own message.
        Console.WriteLine("Refused: {0} {1}", ex.GetType().Name, ex.InnerException?.Message ?? ex.Message);
        return 1;
      }
    }
  }
}
