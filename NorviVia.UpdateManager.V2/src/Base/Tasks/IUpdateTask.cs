/*
 * Contract for one update step. A task is prepared against a source and then executed as a hot run
 * or a cold run. It can be rolled back and can expose child tasks. It is gated by its Conditions.
 * ZipFileUpdateTask only has work to execute after Prepare.
 */
using NorviVia.UpdateManager.V2.Base.Conditions;
using NorviVia.UpdateManager.V2.Base.Sources;
using NorviVia.UpdateManager.V2.Base.Tasks;
using System.Collections.Generic;

namespace NorviVia.UpdateManager.V2.Base.Tasks
{
  public interface IUpdateTask
  {
    string Description { get; set; }

    TaskExecutionStatus ExecutionStatus { get; set; }

    event ReportProgressDelegate ProgressDelegate;

    void Prepare(IUpdateSource source);

    TaskExecutionStatus Execute(bool coldRun);

    bool Rollback();

    IEnumerable<IUpdateTask> GetTasks();

    List<IUpdateTaskCondition> Conditions { get; set; }

    bool CheckCondition();
  }
}
