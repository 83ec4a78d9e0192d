/*
 * Plain record that SequencerModule.Play fills for one playing sequence; uniqueID is its key in
 * the module's table.
 */
using WellFired;

// 正在播放的序列：所有者、目标、唯一id和USSequencer
namespace GALNELOR
{
    public interface ISequencer
    {
    }

    public class Sequencer : ISequencer
    {
        public BaseObject owner;
        public BaseObject relative;
        public bool skipAction;
        public int uniqueID;
        public USSequencer sequencer;
    }
}
