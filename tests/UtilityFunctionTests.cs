// UtilityFunction's helpers on the stand-ins: parsers, splitters, listeners, tweens, animator parameters.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Calls UtilityFunction's helpers directly and checks their outputs and edge cases. It covers
/// button and toggle listeners with their sounds, the number and string parsers on blank, malformed
/// and out-of-range input, and the splitting and text helpers. It also covers byte and ushort
/// combining and clamping, reparenting and child lookup, position tweens running with time scale
/// zero, and typed animator parameters. Each test stands alone and reads the shared SoundManager
/// and EngineHost logs.
/// </summary>
public class UtilityFunctionTests : GameTest
{
    // a button listener calls back and plays its sound once a click, and stops after removal
    [Fact]
    public void ButtonListenerCallsBackWithSound()
    {
        UIButton btn = new GameObject("btnOk").AddComponent<UIButton>();
        List<GameObject> clicked = new List<GameObject>();
        // Each click calls back with the button's GameObject and plays the given sound once.
        btn.AddButtonClickListener(go => clicked.Add(go), "effect_ok");
        GameScene.Click(btn);
        Assert.Equal(new[] { btn.gameObject }, clicked);
        Assert.Equal(new[] { "effect_ok" }, ISingleton<SoundManager>.Instance().playedList);

        // After removal a click neither calls back nor plays a sound.
        btn.RemoveButtonClickListener();
        GameScene.Click(btn);
        Assert.Single(clicked);
        Assert.Single(ISingleton<SoundManager>.Instance().playedList);
    }

    // a toggle's select listener calls back both ways but plays the sound only when selected
    [Fact]
    public void ToggleSelectSoundOnlyOnSelect()
    {
        UIToggle tog = new GameObject("togTab").AddComponent<UIToggle>();
        List<bool> selects = new List<bool>();
        tog.AddToggleSelectListener((go, b) => selects.Add(b));
        // The callback runs for both true and false, but the default click sound plays only for
        // true.
        tog.gameObject.SendMessage("OnSelect", true);
        tog.gameObject.SendMessage("OnSelect", false);
        Assert.Equal(new[] { true, false }, selects);
        Assert.Equal(new[] { "effect_click_btn" }, ISingleton<SoundManager>.Instance().playedList);
    }

    // blank and bad input give 0, the ushort parser wraps, the byte parser does not
    [Fact]
    public void ParsersFallBackToZero()
    {
        Assert.Equal(0, UtilityFunction.ParseNullableInt(null));
        Assert.Equal(0, UtilityFunction.ParseNullableInt(" \t"));
        // Trailing junk makes the whole parse fail to 0; surrounding spaces are allowed.
        Assert.Equal(0, UtilityFunction.ParseNullableInt("12a"));
        Assert.Equal(-42, UtilityFunction.ParseNullableInt(" -42 "));
        Assert.Equal(0u, UtilityFunction.ParseNullableUInt("-1"));
        // "65536" is out of range and gives 0, while "-1" wraps to 65535; the byte parser gives 0
        // for "256" instead of wrapping.
        Assert.Equal((ushort)0, UtilityFunction.ParseNullableUShort("65536"));
        Assert.Equal((ushort)65535, UtilityFunction.ParseNullableUShort("-1"));
        Assert.Equal((byte)0, UtilityFunction.ParseNullableByte("256"));
        Assert.Equal(0f, UtilityFunction.ParseNullableSingle("x"));
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma, yet "1.5" still parses as 1.5, so the parse does not
        // follow the current culture. The culture is restored afterwards.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        Assert.Equal(1.5f, UtilityFunction.ParseNullableSingle("1.5"));
        System.Globalization.CultureInfo.CurrentCulture = culture;
        // An empty string reads as "0".
        Assert.Equal("0", "".StringIsNullOrEmpty());
        // Leading and trailing CR, LF, space and tab are trimmed; the inner space is kept.
        Assert.Equal("a b", UtilityFunction.PraseTrimString("\r\n a b\t"));
        Assert.Equal("", UtilityFunction.PraseTrimString(" "));
    }

    // splitting keeps or drops empty segments as stated; blank input gives null; text helpers
    [Fact]
    public void SplittingAndText()
    {
        // ";;" keeps an empty segment as [""], while blank input gives null.
        Assert.Equal(new[] { new[] { "a", "b" }, new[] { "" }, new[] { "c" } }, UtilityFunction.SplitStringWithSemicolonThenComma("a,b;;c"));
        Assert.Null(UtilityFunction.SplitStringWithSemicolonThenComma(" "));
        // SplitStringWithSomething drops the empty piece between "||", SplitString keeps it, and
        // an empty string gives null.
        Assert.Equal(new[] { "a", "b" }, UtilityFunction.SplitStringWithSomething("a||b", new[] { "|" }));
        Assert.Equal(new[] { "a", "", "b" }, UtilityFunction.SplitString("a||b", '|'));
        Assert.Null(UtilityFunction.SplitString("", '|'));

        int nLines = 0;
        // "abcde" at width 2 wraps into "ab", "cd", "e", and the line count 3 comes back through
        // ref.
        Assert.Equal("ab\ncd\ne", UtilityFunction.AutoWrapLine("abcde", 2, ref nLines));
        Assert.Equal(3, nLines);
        // Removing "&nbsp;" from the middle leaves "a&nbsp;b", which is removed again to give
        // "ab", so removal repeats until none is left.
        Assert.Equal("ab", UtilityFunction.RemoveNbsp("a&nbs&nbsp;p;b"));
        Assert.Equal("50\\% \\#1 \\~[x\\]~", UtilityFunction.ProcessUserInputString("50% #1 ~[x]~"));
        // The value is wrapped in a color tag; null gives an empty string.
        Assert.Equal("[ff0000]5[-]", 5.AddColorTag("ff0000"));
        Assert.Equal("", ((string)null).AddColorTag("ff0000"));

        // The first byte is the high byte: 0x12 << 8 | 0x34 = 0x1234, and 0x80, 0 gives 0x8000,
        // which as a short is -32768.
        Assert.Equal((short)0x1234, UtilityFunction.CombineByteToShort(0x12, 0x34));
        Assert.Equal(short.MinValue, UtilityFunction.CombineByteToShort(0x80, 0));
        // 1 << 16 plus 2 is 65538.
        Assert.Equal(65538, UtilityFunction.CombineUshortToInt(1, 2));
        // The arguments are value, max, min: 5 is limited to 3 and 0 is raised to 1.
        Assert.Equal(3, UtilityFunction.Clamp(5, 3, 1));
        Assert.Equal(1, UtilityFunction.Clamp(0, 3, 1));
        Assert.Equal(31, UtilityFunction.Convert(0, 5).value);
    }

    // the battle panel goes one level up; children are found inactive too and reset on adding
    [Fact]
    public void ParentsAndChildren()
    {
        GameObject root = new GameObject("UI Root");
        GameObject panel = new GameObject("panel");
        panel.transform.parent = root.transform;
        GameObject battle = new GameObject("prefab_ui_battle_panel");
        battle.transform.localPosition = new Vector3(5, 5, 0);
        // An object named prefab_ui_battle_panel goes to the given parent's parent (the root), and
        // its local position is reset to zero.
        UtilityFunction.SetParentAndReset(battle, panel);
        Assert.Same(root.transform, battle.transform.parent);
        Assert.Equal(Vector3.zero, battle.transform.localPosition);

        GameObject item = new GameObject("item");
        item.SetActive(false);
        UtilityFunction.SetParentAndReset(item, panel);
        // The lookup by name also finds the inactive item.
        Assert.Same(item.transform, UtilityFunction.FindGameObjectTransformByName(root.transform, "item"));

        root.layer = 5;
        GameObject child = root.AddChild(item);
        Assert.Same(root.transform, child.transform.parent);
        // The added child is parented to root and takes root's layer 5.
        Assert.Equal(5, child.layer);
    }

    // AddToweenPosition replaces any tween and brings the object to its end on unscaled time
    [Fact]
    public void TweenPositionMovesOnUnscaledTime()
    {
        GameObject go = new GameObject("go");
        UtilityFunction.AddToweenPosition(go, Vector3.zero, new Vector3(9, 9, 0), 2f, 0f);
        EngineHost.Frame();
        Time.timeScale = 0f;
        // With time scale at 0, this second tween replaces the first, which is why only one
        // TweenPosition remains.
        UtilityFunction.AddToweenPosition(go, Vector3.zero, new Vector3(100, 50, 0), 0.5f, 0.1f);
        for (int i = 0; i < 15; i++)
        {
            EngineHost.Frame();
        }
        Assert.Single(go.GetComponents<TweenPosition>());
        // At 60 frames a second, 15 frames are 0.25 s; less the 0.1 s delay that is 0.15 of 0.5 s,
        // so x would be near 30. Movement at time scale 0 shows unscaled time is used.
        Assert.InRange(go.transform.localPosition.x, 25f, 35f);
        for (int i = 0; i < 30; i++)
        {
            EngineHost.Frame();
        }
        // 30 more frames take the tween past its 0.6 s end, to exactly (100, 50, 0).
        Assert.Equal(new Vector3(100, 50, 0), go.transform.localPosition);
    }

    // the animator helpers set a parameter of their type and leave one of another type alone
    [Fact]
    public void AnimatorParametersByType()
    {
        Animator animator = new GameObject("hero").AddComponent<Animator>();
        animator.AddParameter("bRun", AnimatorControllerParameterType.Bool);
        animator.AddParameter("fSpeed", AnimatorControllerParameterType.Float);
        UtilityFunction.UpdateAnimatorBool(animator, "bRun", true);
        // A bool write to the float parameter is ignored.
        UtilityFunction.UpdateAnimatorBool(animator, "fSpeed", true);
        UtilityFunction.UpdateAnimatorInteger(animator, "bRun", 7);
        UtilityFunction.UpdateAnimatorFloat(animator, "fSpeed", 2.5f);
        Assert.True(animator.GetBool("bRun"));
        // The integer 7 is not written to the bool parameter, which reads 1 after being set true.
        Assert.Equal(1, animator.GetInteger("bRun"));
        Assert.Equal(2.5f, animator.GetFloat("fSpeed"));
        // A missing parameter is skipped without logging anything.
        UtilityFunction.UpdateAnimatorFloat(animator, "fMissing", 1f);
        Assert.Empty(EngineHost.Logs);
    }
}
