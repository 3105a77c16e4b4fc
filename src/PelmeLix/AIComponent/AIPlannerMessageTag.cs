/*
 * Holds the string tags for AI planner state-update messages. There are nine ClientUpdate_ and
 * nine ServerUpdate_ constants, one pair per planner value, and each constant's text equals its
 * own name.
 */
namespace PelmeLix
{
    /// <summary>
    /// AI规划消息标签
    /// </summary>
    public static class AIPlannerMessageTag
    {
        /// <summary>
        /// Client-side tags. The ServerUpdate_ group below mirrors this list property by property,
        /// so add or rename tags in both groups together.
        /// </summary>
        public const string ClientUpdate_Tired = "ClientUpdate_Tired";
        public const string ClientUpdate_Joviality = "ClientUpdate_Joviality";
        public const string ClientUpdate_Speed = "ClientUpdate_Speed";
        public const string ClientUpdate_MoveTarget = "ClientUpdate_MoveTarget";
        public const string ClientUpdate_Patrol = "ClientUpdate_Patrol";
        public const string ClientUpdate_PlannerGameObjectGUID = "ClientUpdate_PlannerGameObjectGUID";
        public const string ClientUpdate_IsWalking = "ClientUpdate_IsWalking";
        public const string ClientUpdate_ViewObjList = "ClientUpdate_ViewObjList";
        public const string ClientUpdate_IsRoate = "ClientUpdate_IsRoate";

        /// <summary>
        /// Server-side counterparts of the client tags above, in the same order.
        /// </summary>
        public const string ServerUpdate_Tired = "ServerUpdate_Tired";
        public const string ServerUpdate_Joviality = "ServerUpdate_Joviality";
        public const string ServerUpdate_Speed = "ServerUpdate_Speed";
        public const string ServerUpdate_MoveTarget = "ServerUpdate_MoveTarget";
        public const string ServerUpdate_Patrol = "ServerUpdate_Patrol";
        public const string ServerUpdate_PlannerGameObjectGUID = "ServerUpdate_PlannerGameObjectGUID";
        public const string ServerUpdate_IsWalking = "ServerUpdate_IsWalking";
        public const string ServerUpdate_ViewObjList = "ServerUpdate_ViewObjList";
        public const string ServerUpdate_IsRoate = "ServerUpdate_IsRoate";
    }
}
