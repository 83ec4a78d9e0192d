/*
 * Adds one Animator query: a linear scan of the parameters that is true only when both name and
 * type match, so a same-named parameter of another type gives false.
 */
using UnityEngine;

/// <summary>
/// Animator 扩展.
/// </summary>
public static class AnimatorExtension
{
    // 有同名同类型的参数时返回true
    public static bool HasParameterOfType(this Animator animator, string name, AnimatorControllerParameterType type)
    {
        foreach (AnimatorControllerParameter param in animator.parameters)
        {
            if (param.name == name && param.type == type)
            {
                return true;
            }
        }
        return false;
    }
}
