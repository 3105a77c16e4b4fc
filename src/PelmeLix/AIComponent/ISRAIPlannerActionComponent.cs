using SRAIPlanner;

namespace PelmeLix
{
	/// <summary>
	/// Agent component that exposes the planner's current operational action and its own property
	/// block.
	/// </summary>
	public interface ISRAIPlannerActionComponent : ISRServiceResComponent
	{
        /// <summary>
        /// 获取当前的操作
        /// </summary>
        /// <returns></returns>
		ISROperationalAction GetCurOperationalAction();

        /// <summary>
        /// 获取操作组件的属性
        /// </summary>
        /// <returns></returns>
		SRAIPlannerActionComponentProperty GetActionData();
	}
}
