/*
 * Wraps Unity's console logging with a common prefix and a rich-text color tag, behind a single
 * static switch that silences all three levels.
 */
using UnityEngine;

namespace SRAIPlanner
{
    internal static class DebugUtil
    {
        /// <summary>
        /// Public and mutable. Setting it to false suppresses warnings and errors as well, not just
        /// plain logs.
        /// </summary>
        public static bool ENABLE_LOG = true;
        public static void Log(object content, string color= "#72ddddff" )
        {
            if (!ENABLE_LOG)
            {
                return;
            }
            // The color string is placed in the tag as given, so it must be a color that Unity
            // rich text accepts for the tag to render.
            Debug.Log($"<color={color}> AIPlaner===========> : {content} </color>");
        }

        public static void LogWarning(object content, string color = "#72ddddff")
        {
            if (!ENABLE_LOG)
            {
                return;
            }

            Debug.LogWarning($"<color={color}> AIPlaner===========> : {content} </color>");
        }
        
        public static void LogError(object content, string color = "#72ddddff")
        {
            if (!ENABLE_LOG)
            {
                return;
            }

            Debug.LogError($"<color={color}> AIPlaner===========> : {content} </color>");
        }
    }
}
