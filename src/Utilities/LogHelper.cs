/*
 * Logging helpers: LogDebug discards its message, while the other LogException overloads forward
 * to the three-argument version, with the message defaulting to null and isFatal to true.
 */
using System;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Utilities
{
    /// <summary>
    /// Класс для работы с логами.
    /// </summary>
    public class LogHelper
    {
        /// <summary>
        /// Отладочное сообщение; вывод отключен.
        /// </summary>
        public static void LogDebug(string message)
        {
        }

        public static void LogException(Exception ex)
        {
            LogException(ex, null, true);
        }

        public static void LogException(Exception ex, string message)
        {
            LogException(ex, message, true);
        }

        public static void LogException(Exception ex, bool isFatal)
        {
            LogException(ex, null, isFatal);
        }

        /// <summary>
        /// An optional message is logged as its own error before the exception line, which is
        /// always written; a null or empty message is skipped.
        /// </summary>
        public static void LogException(Exception ex, string message, bool isFatal)
        {
            // выводим в лог
            if (!String.IsNullOrEmpty(message))
            {
                UnityEngine.Debug.LogError(message);
            }
            UnityEngine.Debug.LogError("Error: " + ex);

            if (isFatal)
            {
                try
                {
                }
                catch (Exception exa)
                {
                    UnityEngine.Debug.LogError("Error analyitcs:" + exa);
                }
            }
        }
    }
}
