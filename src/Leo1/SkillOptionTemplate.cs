/*
 * A skill property's template: a its id, b its text with '#' where the value goes.
 */
namespace Leo1
{
    public class SkillOptionTemplate
    {
        public int id;
        public string text;
    }
}
