/*
 * Builds a skill property's text by putting its value in place of # in Template.text, caching
 * the result so later changes to value or Template are not shown.
 */
namespace player
{
	using System;
	using lib;

	public sealed class SkillPro
	{
		public int value;
		public Leo1.SkillOptionTemplate Template;
		private string cachedText;

		public string FormatText()
		{
			if (this.cachedText == null)
			{
				if (this.Template.id != 62 && this.Template.id != 64 && this.Template.id != 70)
				{
					this.cachedText = NinjaUtil.replace(this.Template.text, "#", Convert.ToString(this.value));
				}
				else
				{
					// When Template.id is 62, 64 or 70, value is treated as milliseconds and shown
					// in seconds, e.g. 1500 becomes 1.5.
					float seconds = this.value / 1000f;
					this.cachedText = NinjaUtil.replace(this.Template.text, "#", Convert.ToString(seconds, System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			return this.cachedText;
		}
	}
}
