/*
 * Static helpers shared across the game: byte and integer packing, text wrapping, forgiving number
 * parsing that turns null, blank or unparsable input into zero, string splitting and escaping,
 * Transform reset and parenting, layer masks and 2D raycasts, tween setup and UI event wiring,
 * Animator parameter setters, and color tags. Most are plain or extension methods with no state
 * shared between them. The button and toggle listeners append a delegate that runs the caller's
 * callback and then plays a click sound through SoundManager, and the matching Remove methods
 * clear the whole event.
 */
using System;
using System.Text;
using UnityEngine;

public static class UtilityFunction
{
    /// <summary>
    /// utf8串化器
    /// </summary>
    public static System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

    /// <summary>
    /// 将两个字节连接成一个短的
    /// </summary>
    public static short CombineByteToShort(byte byHigh, byte byLow)
    {
        // byHigh becomes the high byte. For example, 0x12 and 0x34 give 0x1234. Results of 0x8000
        // or above turn negative after the cast to short.
        return (short)(byHigh << 8 | byLow);
    }

    /// <summary>
    /// 将两个字节连接成一个整数
    /// </summary>
    public static int CombineUshortToInt(ushort nHigh, ushort nLow)
    {
        // nHigh fills the high 16 bits. For example, 1 and 2 give 65538. An nHigh of 0x8000 or
        // above gives a negative int.
        return nHigh << 16 | nLow;
    }

    /// <summary>
    /// 自动换行功能
    /// </summary>
    public static string AutoWrapLine(string srcStr, int lineWordsNum, ref int lineCount)
    {
        // Null returns null and leaves lineCount as it was.
        if (srcStr == null)
            return null;
        string rtnStr = string.Empty;
        int currCount = 1;

        for (int i = 0; i < srcStr.Length; i++)
        {
            // A newline goes before every lineWordsNum-th character: "abcdefg" with 3 gives
            // "abc\ndef\ng" and lineCount 3. An empty string gives "" with lineCount 1, and a
            // lineWordsNum of zero throws once a second character is reached.
            if (i > 0 && i % lineWordsNum == 0)
            {
                rtnStr += "\n";
                currCount++;
            }
            rtnStr += srcStr[i];
        }

        lineCount = currCount;
        return rtnStr;
    }

    /// <summary>
    /// 解析int数据，目前不允许空串通过
    /// </summary>
    public static int ParseNullableInt(string value)
    {
        // Whitespace-only input also counts as empty and yields 0.
        if (value == null || value.Trim() == String.Empty)
        {
            return 0;
        }
        else
        {
            try
            {
                return int.Parse(value);
            }
            catch
            {
                // Overflow and format errors yield 0 too, so a bad value cannot be told apart from
                // a real 0.
                return 0;
            }
        }
    }

    /// <summary>
    /// 解析float数据，对象is null or ""==>者0
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static float ParseNullableSingle(string value)
    {
        if (value == null || value.Trim() == String.Empty)
        {
            return 0f;
        }
        else
        {
            try
            {
                // Config numbers use a point whatever the device locale.
                return float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                return 0f;
            }
        }
    }

    /// <summary>
    /// 解析uint数据，目前不允许空串通过
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static uint ParseNullableUInt(string value)
    {
        if (value == null || value.Trim() == String.Empty)
        {
            return 0;
        }
        else
        {
            try
            {
                return uint.Parse(value);
            }
            catch
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// 解析ushort数据，目前不允许空串通过
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static ushort ParseNullableUShort(string value)
    {
        if (value == null || value.Trim() == String.Empty)
        {
            return 0;
        }
        else
        {
            try
            {
                // Parsed as int and then cast, so with the default unchecked arithmetic 70000
                // becomes 4464 and -1 becomes 65535 instead of falling back to 0.
                return (ushort)int.Parse(value);
            }
            catch
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// 解析Byte数据，目前不允许空串通过
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static byte ParseNullableByte(string value)
    {
        if (value == null || value.Trim() == String.Empty)
        {
            return 0;
        }
        else
        {
            try
            {
                // byte.Parse rejects anything outside 0 to 255, so 300 yields 0 through the catch.
                return byte.Parse(value);
            }
            catch
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// 解析string，去掉 \r \n \t
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string PraseTrimString(string value)
    {
        if (value == null || value.Trim() == String.Empty)
        {
            return string.Empty;
        }
        else
        {
            try
            {
                // Trim removes only leading and trailing whitespace; line breaks or tabs inside
                // the text stay.
                return value.Trim();
            }
            catch
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// 用于转换用户输入的特殊字符
    /// C#采用\转义符来处理%、#、~等特殊字符
    /// </summary>
    public static string ProcessUserInputString(string userInput)
    {
        StringBuilder out_s = new StringBuilder(userInput);
        // Each marker gets a backslash before it, so "50%" becomes "50\%" and "~[x]~" becomes
        // "\~[x\]~".
        out_s.Replace("%", "\\%");
        out_s.Replace("#", "\\#");
        out_s.Replace("~[", "\\~[");
        out_s.Replace("]~", "\\]~");
        return out_s.ToString();
    }

    public static string RemoveNbsp(string input)
    {
        // Recursion ends once no "&nbsp;" is left. A single Replace already removes every
        // occurrence that does not overlap. A null input throws.
        if (input.Contains("&nbsp;"))
        {//包含&nbsp;
            input = input.Replace("&nbsp;", string.Empty);
            return RemoveNbsp(input);
        }
        return input;//不包含
    }

    /// <summary>
    /// 将字符串用分号、逗号分割为二维数组
    /// </summary>
    ///
    /// <param name="value">待分割的新字符串</param>
    ///
    public static string[][] SplitStringWithSemicolonThenComma(string value)
    {
        // Whitespace-only input returns null rather than an empty array, and a null input throws.
        if (value.Trim().Length <= 0)
        {
            return null;
        }

        char[] splitChar1 = { ';' };
        string[] split1 = value.Split(splitChar1);
        string[][] splitArray = new string[split1.GetLength(0)][];
        int index1 = 0;
        foreach (string s1 in split1)
        {
            char[] splitChar2 = { ',' };
            // Empty entries are kept, so "1,2;;3" gives [["1","2"],[""],["3"]].
            string[] split2 = s1.Split(splitChar2);
            splitArray[index1] = split2;
            index1++;
        }
        return splitArray;
    }

    /// <summary>
    /// 将字符串用指定分隔符分割字符串
    /// </summary>
    public static string[] SplitStringWithSomething(string value, string[] splitstr)
    {
        if (value.Trim().Length <= 0)
        {
            return null;
        }
        // Unlike SplitString, empty entries are dropped here.
        string[] splitArray = value.Split(splitstr, StringSplitOptions.RemoveEmptyEntries);
        return splitArray;
    }

    /// <summary>
    /// 将字符串用字符分隔符分割字符串
    /// </summary>
    public static string[] SplitString(string value, char cSeparator)
    {
        if (value.Trim().Length <= 0)
        {
            return null;
        }
        char[] splitchar = { cSeparator };
        // Empty entries are kept, so "a,,b" split on a comma gives three elements.
        string[] splitArray = value.Split(splitchar);
        return splitArray;
    }

    public static T Clamp<T>(T value, T max, T min)
        where T : System.IComparable<T>
    {
        T result = value;
        // The argument order is value, max, min. Min is checked second, so it wins when max is
        // below min; Clamp(15, 10, 0) gives 10.
        if (value.CompareTo(max) > 0)
            result = max;
        if (value.CompareTo(min) < 0)
            result = min;
        return result;
    }

    public static void Swap<T>(ref T value1, ref T value2)
        where T : new()
    {
        // The new() constraint only limits which types can be swapped.
        T tmp = value1;
        value1 = value2;
        value2 = tmp;
    }

    /// <summary>
    /// 获取GameObject(子孙物体 包括自己，包括非Active状态的Transform对象)
    /// </summary>
    /// <param name="root">From which the object has to be taken</param>
    /// <param name="strName">gameobject name</param>
    /// <returns>GameObject</returns>
    public static Transform FindGameObjectTransformByName(Transform root, string strName)
    {
        // The search covers root itself and inactive descendants and returns the first match in
        // the order GetComponentsInChildren lists them; no match returns null.
        Transform[] transforms = root.GetComponentsInChildren<Transform>(true);
        foreach (Transform c in transforms)
        {
            if (c.name == strName)
            {
                return c;
            }
        }
        return null;
    }

    /// <summary>
    /// transform复位
    /// </summary>
    public static void TransformReset(Transform transform)
    {
        if (transform != null)
        {
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// transform复位
    /// </summary>
    public static void TransformResetSetScale(Transform transform)
    {
        if (transform != null)
        {
            transform.localPosition = Vector3.zero;
            // Same as TransformReset except for a fixed uniform scale of 320 instead of one.
            transform.localScale = new Vector3(320, 320, 320);
            transform.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// transform复位并改名
    /// </summary>
    public static void TransformResetName(Transform transform, string name)
    {
        if (transform != null)
        {
            UtilityFunction.TransformReset(transform);
            transform.name = name;
        }
    }

    public static void SetParentAndReset(GameObject child, GameObject parent)
    {
        if (child == null || parent == null)
        {
            Logger.i("SetParentAndReset null : child = " + child + "parent =" + parent);
        }
        // A child with this exact name is attached one level higher, to the parent's own parent.
        if (child.name.Equals("prefab_ui_battle_panel"))
        {
            parent = parent.transform.parent.gameObject;
        }
        SetParent(child, parent);
        // Reset comes after parenting because assigning Transform.parent keeps the world pose,
        // which leaves odd local values under the new parent.
        TransformReset(child.transform);
    }

    public static void SetParentAndResetSetScale(GameObject child, GameObject parent)
    {
        if (child == null || parent == null)
        {
            Logger.i("SetParentAndReset null : child = " + child + "parent =" + parent);
        }
        if (child.name.Equals("prefab_ui_battle_panel"))
        {
            parent = parent.transform.parent.gameObject;
        }
        SetParent(child, parent);
        TransformResetSetScale(child.transform);
    }

    public static void SetParent(GameObject child, GameObject parent)
    {
        if (child == null || parent == null) return;
        // Assigning parent keeps the world position, rotation and scale; callers that want a local
        // reset do it themselves.
        child.transform.parent = parent.transform;
    }

    /// <summary>
    /// 防止json解析空值出错
    /// </summary>
    public static string StringIsNullOrEmpty(this string str)
    {
        // Returning "0" lets int.Parse succeed on empty CSV or JSON fields; text fields passed
        // through it also become "0".
        if (string.IsNullOrEmpty(str))
            return "0";
        return str;
    }

    /// <summary>
    /// 层值转换，例如参数0，5返回表示其他层的值，2的0次方到2的4次方
    /// </summary>
    public static LayerMask Convert(int startPos, int endPos)
    {

        int i = 0;
        for (int j = startPos; j < endPos; j++)
        {
            // Sets bits startPos up to endPos - 1: Convert(0, 5) gives 1+2+4+8+16 = 31. Indices
            // wrap modulo 32, and an empty range gives 0, a mask that matches no layer.
            i += 1 << (j % 32);
        }
        return i;
    }
    /// <summary>
    /// 射线攻击
    /// </summary>
    public static RaycastHit2D PhysicsRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {

        // The ray is drawn at its full length in the Scene view before the cast.
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);

        // Returns the first hit along the ray within rayDistance on the masked layers; when
        // nothing is hit, the result's collider is null.
        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);

    }
    /// <summary>
    /// 按下按钮效果处理
    /// </summary>
    public static void OnPressHandleEvent(GameObject obj, bool press)
    {
        if (press)
        {
            // Overwrites any existing scale, so after release the object is always back at one.
            obj.transform.localScale = Vector3.one * 1.1f;
        }
        else
        {
            obj.transform.localScale = Vector3.one;
        }
    }
    /// <summary>
    ///  增加ToweenPosition组件
    /// </summary>
    /// <param name="obj">需要添加组件的对象</param>
    /// <param name="from">初始位置</param>
    /// <param name="to">目标位置</param>
    /// <param name="duration">持续时间</param>
    /// <param name="delay">延时</param>
    /// <param name="method">时间变化插值类型</param>
    /// <param name="style">时间循环类型,执行结束时恢复属性值初始值，然后再执行</param>
    public static TweenPosition AddToweenPosition(GameObject obj, Vector3 from, Vector3 to, float duration, float delay,
                                                     UITweener.Method method = UITweener.Method.Linear, UITweener.Style style = UITweener.Style.Once)
    {
        if (obj != null)
        {
            TweenPosition twp = obj.GetComponent<TweenPosition>();
            if (twp == null)
            {
                twp = obj.AddComponent<TweenPosition>();
            }
            // The component is always destroyed and a fresh one added, so no state from an earlier
            // tween carries over. Unity defers Destroy to the end of the frame, so both components
            // exist briefly.
            if (twp != null)
            {
                GameObject.Destroy(twp);
                twp = obj.AddComponent<TweenPosition>();
                twp.from = from;
                twp.to = to;
                twp.method = method;
                twp.style = style;
                twp.duration = duration;
                twp.delay = delay;
                twp.enabled = true;
                // The tween then runs on real time, so it keeps moving while Time.timeScale is
                // zero.
                twp.ignoreTimeScale = true;
                return twp;
            }
        }
        // Null comes back only when obj is null.
        return null;

    }
    /// <summary>
    ///  增加TweenScale组件
    /// </summary>
    /// <param name="obj">需要添加组件的对象</param>
    /// <param name="from">初始缩放值</param>
    /// <param name="to">目标缩放值</param>
    /// <param name="duration">持续时间</param>
    /// <param name="delay">延时</param>
    /// <param name="method">时间变化插值类型</param>
    /// <param name="style">时间循环类型,执行结束时恢复属性值初始值，然后再执行</param>
    public static TweenScale AddToweenScale(GameObject obj, Vector3 from, Vector3 to, float duration, float delay,
                                                     UITweener.Method method = UITweener.Method.Linear, UITweener.Style style = UITweener.Style.Once)
    {
        if (obj != null)
        {
            TweenScale ts = obj.GetComponent<TweenScale>();
            if (ts == null)
            {
                ts = obj.AddComponent<TweenScale>();
            }
            if (ts != null)
            {
                // Same rebuild as AddToweenPosition: the old component is destroyed and a fresh
                // one is configured to ignore time scale.
                UnityEngine.Object.Destroy(ts);
                ts = obj.AddComponent<TweenScale>();
                ts.from = from;
                ts.to = to;
                ts.method = method;
                ts.style = style;
                ts.duration = duration;
                ts.delay = delay;
                ts.enabled = true;
                ts.ignoreTimeScale = true;
                return ts;
            }
        }
        return null;
    }

    /// <summary>
    ///  增加TweenRotation组件
    /// </summary>
    /// <param name="obj">需要添加组件的对象</param>
    /// <param name="from">旋转初始值</param>
    /// <param name="to">旋转目标值</param>
    /// <param name="duration">持续时间</param>
    /// <param name="delay">延时</param>
    /// <param name="method">时间变化插值类型</param>
    /// <param name="style">时间循环类型,执行结束时恢复属性值初始值，然后再执行</param>
    public static TweenRotation AddToweenRotation(GameObject obj, Vector3 from, Vector3 to, float duration, float delay,
                                                     UITweener.Method method = UITweener.Method.Linear, UITweener.Style style = UITweener.Style.Once)
    {
        if (obj != null)
        {
            TweenRotation tr = obj.GetComponent<TweenRotation>();
            if (tr == null)
            {
                tr = obj.AddComponent<TweenRotation>();
            }
            if (tr != null)
            {
                // Same rebuild as AddToweenPosition, applied to rotation in Euler angles.
                UnityEngine.Object.Destroy(tr);
                tr = obj.AddComponent<TweenRotation>();
                tr.from = from;
                tr.to = to;
                tr.method = method;
                tr.style = style;
                tr.duration = duration;
                tr.delay = delay;
                tr.enabled = true;
                tr.ignoreTimeScale = true;
                return tr;
            }
        }
        return null;
    }

    /// <summary>
    /// 设置Anim参数b
    /// </summary>
    /// <param name="animator">资源</param>
    /// <param name="parameterName">参数名称</param>
    /// <param name="value">值</param>
    public static void UpdateAnimatorBool(Animator animator, string parameterName, bool value)
    {
        // SetBool runs only when the check on name and Bool type passes; otherwise the call does
        // nothing.
        if (animator.HasParameterOfType(parameterName, AnimatorControllerParameterType.Bool))
        {
            animator.SetBool(parameterName, value);
        }
    }

    /// <summary>
    /// 设置Anim参数f
    /// </summary>
    /// <param name="animator">资源</param>
    /// <param name="parameterName">参数名称</param>
    /// <param name="value">值</param>
    public static void UpdateAnimatorFloat(Animator animator, string parameterName, float value)
    {
        if (animator.HasParameterOfType(parameterName, AnimatorControllerParameterType.Float))
        {
            animator.SetFloat(parameterName, value);
        }
    }

    /// <summary>
    /// 设置Anim参数i
    /// </summary>
    /// <param name="animator">资源</param>
    /// <param name="parameterName">参数名称</param>
    /// <param name="value">值</param>
    public static void UpdateAnimatorInteger(Animator animator, string parameterName, int value)
    {
        // Same guard as UpdateAnimatorBool, checking for an Int parameter.
        if (animator.HasParameterOfType(parameterName, AnimatorControllerParameterType.Int))
        {
            animator.SetInteger(parameterName, value);
        }
    }

    public static Byte[] SetCrypto(Byte[] source)
    {
        // Returns the array it was given, unchanged; GetCrypto does the same.
        return source;
    }
    public static Byte[] GetCrypto(Byte[] source)
    {
        return source;
    }

    public static string AddColorTag(this int nContent, string strHexColor)     
            { return "[" + strHexColor + "]" + nContent + "[-]"; }

    public static string AddColorTag(this string strContent, string strHexColor)
    {
        // Null content gives an empty string without tags.
        if (strContent == null)
            return string.Empty;
        return "[" + strHexColor + "]" + strContent + "[-]";
    }

    // UIButton-Begin **************************************************************

    public static void AddButtonClickListener(this UIButton btnTarget, Action<GameObject> callback, string strEffectName = "effect_click_btn")
    {
        if (btnTarget != null)
        {
            // The handler is appended with +=, so calling this twice on one button runs the
            // callback and plays the sound twice per click.
            UIEventListener.Get(btnTarget.gameObject).onClick += delegate(GameObject go)
            {
                if (callback != null)
                {
                    callback(go);
                }

                // The sound plays even when callback is null.
                ISingleton<SoundManager>.Instance().PlayAudio(strEffectName, false, true);
            };
        }
    }

    public static void RemoveButtonClickListener(this UIButton btnTarget)
    {
        if (btnTarget != null)
        {
            // Setting onClick to null drops every click handler on the object, including handlers
            // added elsewhere.
            UIEventListener.Get(btnTarget.gameObject).onClick = null;
        }
    }

    // UIButton-End ****************************************************************

    // UIToggle-Begin **************************************************************

    public static void AddToggleSelectListener(this UIToggle togTarget, Action<GameObject, bool> callback, string strEffectName = "effect_click_btn")
    {
        if (togTarget != null)
        {
            UIEventListener.Get(togTarget.gameObject).onSelect += delegate(GameObject go, bool bSelect)
            {
                if (callback != null)
                {
                    callback(go, bSelect);
                }

                // The sound plays only when the toggle becomes selected, while the callback runs
                // for both states.
                if (bSelect)
                {
                    ISingleton<SoundManager>.Instance().PlayAudio(strEffectName, false, true);
                }
            };
        }
    }

    public static void RemoveToggleSelectListener(this UIToggle togTarget)
    {
        if (togTarget != null)
        {
            // Clears every select handler on the toggle's object, not only those added by
            // AddToggleSelectListener.
            UIEventListener.Get(togTarget.gameObject).onSelect = null;
        }
    }

    public static void AddToggleClickListener(this UIToggle togTarget, Action<GameObject> callback, string strEffectName = "effect_click_btn")
    {
        if (togTarget != null)
        {
            // Same pattern as AddButtonClickListener: handlers stack on repeated calls and the
            // sound plays on every click.
            UIEventListener.Get(togTarget.gameObject).onClick += delegate(GameObject go)
            {
                if (callback != null)
                {
                    callback(go);
                }

                ISingleton<SoundManager>.Instance().PlayAudio(strEffectName, false, true);
            };
        }
    }

    public static void RemoveToggleClickListener(this UIToggle togTarget)
    {
        if (togTarget != null)
        {
            // Clears every click handler on the toggle's object.
            UIEventListener.Get(togTarget.gameObject).onClick = null;
        }
    }

    // UIToggle-End ****************************************************************

    /// <summary>
    /// 增加gameobject对象
    /// </summary>
    /// <param name="goTarget">当前增加对象的父对象</param>
    /// <param name="goChild">子对象预设</param>
    /// <returns>返回新创建出来的子对象</returns>
    public static GameObject AddChild(this GameObject goTarget, GameObject goChild)
    {
        if (goTarget == null)
        {
            return null;
        }

        // The copy's transform is reset to zero position, identity rotation and unit scale under
        // goTarget.
        GameObject goNewChild = UnityEngine.Object.Instantiate(goChild) as GameObject;
        if (goNewChild != null)
        {
            Transform trans = goNewChild.transform;
            trans.parent = goTarget.transform;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            // Only the new root takes the parent's layer; its children keep the layers from the
            // prefab.
            goNewChild.layer = goTarget.layer;
        }
        return goNewChild;
    }
}
