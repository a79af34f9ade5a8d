/*
 * Command-line switch strings for automatic and cold update runs.
 */
namespace NorviVia.UpdateManager.V2.Infrastructure
{
  public static class StartParameter
  {
    public const string AUTOMATIC_UPDATE = "/automaticupdate";

    public const string COLD_UPDATE = "/coldupdate";
  }
}
