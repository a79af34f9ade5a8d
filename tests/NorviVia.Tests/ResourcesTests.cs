using NorviVia.i18n.Resources;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorviVia.Tests
{
  /// <summary>
  /// Test parallelization is off for the assembly: other classes write update.xml beside the
  /// library and share UpdateLogic.Instance.
  /// </summary>
  public class ResourcesTests
  {
    [Fact]
    public void ScaffoldFunctionsResourcesReadTheirTexts()
    {
      Assert.Equal("Build ladder", ScaffoldFunctionsResources.BuildLadderButton);
      Assert.Equal("Bay depth", ScaffoldFunctionsResources.BayDepth);
    }

    [Fact]
    public void SecurityMessageResourcesReadTheirTexts()
    {
      Assert.Equal("Cancel", SecurityMessageResources.ButtonCancel);
      Assert.Equal("License expired", SecurityMessageResources.InfoLicenseExpired);
    }
  }
}
