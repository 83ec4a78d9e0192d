using UnityEngine;

/// <summary>
/// 界面基类.
/// </summary>
public class BaseWindow : MonoBehaviour
{
}
