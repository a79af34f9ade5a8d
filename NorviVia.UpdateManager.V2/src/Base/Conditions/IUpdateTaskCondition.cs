/*
 * Contract for update-task conditions; Check returns whether one is met.
 */
namespace NorviVia.UpdateManager.V2.Base.Conditions
{
  public interface IUpdateTaskCondition
  {
    bool Check();
  }
}
