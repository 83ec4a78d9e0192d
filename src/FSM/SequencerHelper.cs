// 英雄序列名：序列预设 "Prefabs/Sequencer/Sequencer_Hero_" + 类型
public enum SequencerHeroType
{
    Attack,
    MoveAttack,
    AirAttack,
}

public static class SequencerHelper
{
    public static string GetHeroSequencerName(SequencerHeroType type)
    {
        // Enum ToString gives the member name, so AirAttack yields "Sequencer_Hero_AirAttack".
        return "Sequencer_Hero_" + type;
    }
}
