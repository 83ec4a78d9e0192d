/*
 * Thin wrappers over Unity's Debug: e logs an error and i logs an info message.
 */
using UnityEngine;

/// <summary>
/// 日志输出.
/// </summary>
public static class Logger
{
    public static void e(string strMsg)
    {
        Debug.LogError(strMsg);
    }

    public static void i(string strMsg)
    {
        Debug.Log(strMsg);
    }
}
