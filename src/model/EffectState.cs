/*
 * Holds an effect's id and a value that starts out equal in baseValue and currentValue, plus an
 * unfinished flag and a frame count of 3.
 */
using lib;
namespace model
{
	public sealed class EffectState
	{
		public int id;
		public int baseValue;
		public int currentValue;
		public bool isFinished;
		public int frames = 3;
		public EffectState(int id, int value)
		{
			this.id = id;
			this.baseValue = (this.currentValue = value);
			this.isFinished = false;
		}
	}
}
