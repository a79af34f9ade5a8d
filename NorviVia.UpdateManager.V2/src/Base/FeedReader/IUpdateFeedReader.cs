/*
 * Turns the update information received for a feed into the list of update tasks to run.
 */
using NorviVia.UpdateManager.V2.Base.Service;
using NorviVia.UpdateManager.V2.Base.Sources;
using NorviVia.UpdateManager.V2.Base.Tasks;
using System.Collections.Generic;

namespace NorviVia.UpdateManager.V2.Base.FeedReader
{
  public interface IUpdateFeedReader
  {
    IList<IUpdateTask> Read(UpdateInfo updateInfo);
  }
}
