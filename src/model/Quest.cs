/*
 * Holds a quest's step, requirement counts and texts. The constructor wraps the name and the
 * detail into lines no wider than 155 pixels, each in its own font. Steps and requirements are
 * stored as given.
 */
using lib;
using main;
namespace model
{
	public sealed class Quest
	{
		public int nvStep;
		public short[] require;
		public string[] currNV;
		public string[] detailText;
		public string[] nvSteps;
		public short numHas;
		public Quest(short id, sbyte step, string name, string detail, string[] steps, short[] require, short numHas)
		{
			this.nvStep = step;
			this.currNV = mFont.TahomaBoldWhite.WrapLinesToArray(name, 155);
			this.detailText = mFont.Tahoma7Regular.WrapLinesToArray(detail, 155);
			this.nvSteps = steps;
			this.require = require;
			this.numHas = numHas;
		}
	}
}
