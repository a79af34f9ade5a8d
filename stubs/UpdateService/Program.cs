// Stand-in for the vendor's update service: a console host for UpdateService.
using System;

namespace NorviVia.UpdateService
{
  public static class Program
  {
    public static int Main(string[] args)
    {
      if (args.Length != 3)
      {
        Console.Error.WriteLine("usage: mono UpdateService.exe http://127.0.0.1:PORT/UpdateService user:password RELEASES_FOLDER");
        return 2;
      }

      using (UpdateService.Host(args[0], args[1], args[2]))
      {
        Console.WriteLine("Update service at {0}, releases in {1}. Press Enter to stop.", args[0], args[2]);
        Console.ReadLine();
      }

      return 0;
    }
  }
}
