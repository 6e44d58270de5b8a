/*
 * Checks the item, skill, quest, effect and party-member model classes directly, without going
 * through messages. Items are built from ItemInfo templates through NewItem, and options through
 * Option. Tests that add entries to GameScr's static lists or to the ItemManager registry remove
 * them again, so later tests in the shared collection start from the same state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using javax.microedition.lcdui;
using lib;
using main;
using model;
using player;
using screen;
using Xunit;
using Char = player.Char;

namespace Client.Tests
{
    [Collection("client")]
    public class ModelTests
    {
        private static Item NewItem(int category, int lvRequire = 0, int kind = 0)
        {
            // Only category, required level and kind vary. The other template fields are fixed, so
            // each test changes just the value it checks.
            return new Item { info = new ItemInfo(1, (sbyte)category, 0, "i", "", (sbyte)lvRequire, 0, 0, false), kind = kind };
        }

        private static ItemOptionValue Option(int index, int value, int type = 0)
        {
            return new ItemOptionValue { value = value, template = new ItemOptionTemplate { index = index, type = type } };
        }

        [Fact]
        public void WithLevelStepsEachOptionByItsIndexAndLocksTheCopy()
        {
            Item item = NewItem(0);
            item.level = 2;
            item.options = new List<ItemOptionValue>();
            // Each option starts at 1000, so its change per level can be read from the results.
            // Index 6 moves 15 a level, 8 moves 10, 10 moves 5, 21 moves 150, 16 moves 3 and 0
            // does not move.
            int[] index = { 6, 8, 10, 21, 16, 0 };
            foreach (int i in index)
            {
                item.options.Add(Option(i, 1000));
            }
            Item up = item.WithLevel(5);
            // Built from up, not from item: going from 5 to 3 takes two steps off, for example
            // 1450 minus 300 gives 1150 for index 21. This shows WithLevel works from the current
            // level and values.
            Item down = up.WithLevel(3);
            Item same = item.WithLevel(2);
            Assert.Equal(new[] { 1045, 1030, 1015, 1450, 1009, 1000 }, up.options.ConvertAll(o => o.value));
            Assert.Equal(new[] { 1015, 1010, 1005, 1150, 1003, 1000 }, down.options.ConvertAll(o => o.value));
            Assert.Equal(new[] { 5, 3, 2 }, new[] { up.level, down.level, same.level });
            Assert.True(up.mLock && down.mLock && same.mLock);
            // The copies are locked, while the source item keeps its values and stays unlocked,
            // even for a same-level copy.
            Assert.All(item.options, o => Assert.Equal(1000, o.value));
            Assert.False(item.mLock);
        }

        [Fact]
        public void RequiredTierFollowsTheLevelBands()
        {
            int[] lv = { 0, 1, 19, 20, 39, 40, 49, 50, 59, 60 };
            // Bands: 1 to 19 give 4, 20 to 39 give 8, 40 to 49 give 12, 50 to 59 give 14. Both 60
            // and 0 give 16.
            int[] tier = { 16, 4, 4, 8, 8, 12, 12, 14, 14, 16 };
            for (int i = 0; i < lv.Length; i++)
            {
                Assert.Equal(tier[i], NewItem(0, lv[i]).GetRequiredTier());
            }
            // A required level of 25 gives tier 8. Item level 8 matches it and level 12 does not.
            Item item = NewItem(0, 25);
            item.level = 8;
            Assert.True(item.IsLevelMatch());
            item.level = 12;
            Assert.False(item.IsLevelMatch());
        }

        [Fact]
        public void TimeLeftTakesTheLargestUnitItFills()
        {
            // 90000000 ms is 25 hours and shows as "1 day". 2592000000 is 30 days, 604800000 is 7
            // days, and 59999 falls short of a minute, so it gives an empty string. Zero means no
            // expiry.
            long[] ms = { 90000000L, 2592000000L, 604800000L, 86400000L, 3600000L, 60000L, 59999L, 0L };
            string[] text = { "1 day", "1 month", "1 week", "1 day", "1 hour", "1 minute", "", "No expiry" };
            for (int i = 0; i < ms.Length; i++)
            {
                Assert.Equal(text[i], new Item { timeLeft = ms[i] }.GetTimeLeftText());
            }
        }

        [Fact]
        public void ExpiryIsTheLocalDateAndOnlyCharmsKeepTheirTime()
        {
            Item item = NewItem(33);
            // Category 33 is a charm. The expected text is day/month/year, then the hour with "h"
            // and the minutes with an apostrophe, unpadded.
            item.timeLeft = new DateTimeOffset(new DateTime(2031, 12, 5, 7, 9, 0, DateTimeKind.Local)).ToUnixTimeMilliseconds();
            Assert.Equal("5/12/2031 7h9'", item.GetExpiryText());
            item.ClearExpiredTime();
            Assert.NotEqual(0L, item.timeLeft);
            // Category 28 is not a charm, so clearing the expired time empties it and the text
            // becomes "No expiry".
            Item plain = NewItem(28);
            plain.timeLeft = item.timeLeft;
            plain.ClearExpiredTime();
            Assert.Equal("No expiry", plain.GetExpiryText());
        }

        [Fact]
        public void KindAndCategoryTestsAndOptionLookups()
        {
            // Categories 29 and 33 are charms, but 28 and 34 are not. Categories 0 and 15 can be
            // equipped, but 16 and -1 cannot.
            Assert.Equal(new[] { false, true, true, false }, Array.ConvertAll(new[] { 28, 29, 33, 34 }, c => NewItem(c).IsCharm()));
            Assert.Equal(new[] { true, true, false, false }, Array.ConvertAll(new[] { 0, 15, 16, -1 }, c => NewItem(c).IsEquipable));
            Assert.True(NewItem(8).IsArmor() && !NewItem(9).IsArmor() && NewItem(9).IsWeaponSlot() && !NewItem(1).IsWeaponSlot() && NewItem(1).IsHatSlot());
            Assert.Equal(new[] { true, true, true, true, true, false }, Array.ConvertAll(new[] { 34, 2, 14, 15, 32, 5 }, k => NewItem(0, 0, k).IsUsable()));
            Assert.True(NewItem(0, 0, 34).IsPotionType() && NewItem(0, 0, 34).IsStoneType() && NewItem(0, 0, 39).IsMaterialType() && NewItem(0, 0, 9).IsCostumeType());
            Item item = NewItem(0);
            Assert.False(item.isHaveOption(6) || item.isHaveOptionType(1));
            // The null entry is skipped by both lookups. isHaveOption matches the template index
            // and isHaveOptionType matches the type, never one for the other.
            item.options = new List<ItemOptionValue> { null, Option(6, 0, 1) };
            Assert.True(item.isHaveOption(6) && item.isHaveOptionType(1));
            Assert.False(item.isHaveOption(1) || item.isHaveOptionType(6));
        }

        [Fact]
        public void DropsTakeTheirTemplateAndStepAQuarterOfTheGapRoundedDown()
        {
            // Template -7 is registered in the shared ItemManager and removed at the end.
            ItemManager.Register(new ItemInfo(-7, 0, 0, "drop", "", 0, 1433, 0, false));
            ItemRoi right = new ItemRoi(1, -7, 100, 50, 140, 80);
            ItemRoi left = new ItemRoi(2, -7, 100, 50, 59, 80);
            Assert.Same(ItemManager.Get(-7), right.info);
            Assert.Equal(1433, ItemManager.GetBigImageId(-7));
            // addX is a quarter of the gap from start to position, rounded down. For 140 to 100
            // the gap is 40, giving 10. For 59 to 100 the gap is -41, and -10.25 becomes -11, not
            // -10.
            Assert.Equal(new[] { 10, -11 }, new[] { right.addX, left.addX });
            Assert.Equal(new[] { 100, 50, 140, 80 }, new[] { right.x, right.y, right.startX, right.startY });
            ItemRoi rest = new ItemRoi(3, -7, 10, 20);
            // Launching from (10, 20) toward (0, 27) gives gaps of -10 and 7. Their quarters, -2.5
            // and 1.75, round down to -3 and 1, and the drop is expected to enter state 2.
            rest.Launch(0, 27);
            Assert.Equal(new[] { -3, 1, 2 }, new[] { rest.addX, rest.addY, (int)rest.state });
            ItemManager.items.Remove(-7);
        }

        [Fact]
        public void QuestWrapsNameAndDetailTo155Pixels()
        {
            string detail = "Bring five wolf pelts to the old hunter who waits by the river gate";
            Quest q = new Quest(1, 2, "The hunter and the wolves of the northern wood", detail, new[] { "a", "b" }, new short[] { 5 }, 0);
            Assert.True(q.currNV.Length > 1 && q.detailText.Length > 1);
            Assert.All(q.currNV, l => Assert.True(mFont.TahomaBoldWhite.getWidth(l) <= 155));
            Assert.All(q.detailText, l => Assert.True(mFont.Tahoma7Regular.getWidth(l) <= 155));
            // Rejoining the wrapped lines with spaces rebuilds the detail, so wrapping splits only
            // at spaces and drops no words.
            Assert.Equal(detail, string.Join(" ", q.detailText));
        }

        [Fact]
        public void CooldownShadesTheIconUntilItEnds()
        {
            // An 18000 ms cooldown used 9000 ms ago is half gone.
            Skill skill = new Skill { info = new SkillInfo(), timeSpeed = 18000, isUse = true };
            skill.lastTimeUse = SupportClass.CurrentTimeMillis() - 9000;
            Assert.True(skill.dangHoi());
            // The texture is 36 by 36, twice the 18-pixel image. The skill is painted at its
            // centre over black.
            Image img = Image.createImage(18, 18);
            mGraphics g = img.Graphics;
            g.Surface.Begin();
            g.setColor(0);
            g.fillRect(0, 0, 18, 18);
            skill.paint(9, 9, g);
            Assert.True(skill.isUse);
            // Moving the last use a further 9000 ms back ends the cooldown, and the next paint is
            // expected to clear isUse.
            skill.lastTimeUse -= 9000;
            Assert.False(skill.dangHoi());
            skill.paint(9, 9, g);
            // The drawing is ended and the render target reset before the texture is read back.
            g.Surface.End();
            g.Surface.ResetTarget();
            Assert.False(skill.isUse);
            Microsoft.Xna.Framework.Color[] px = new Microsoft.Xna.Framework.Color[36 * 36];
            img.Texture.GetData(px);
            // Half the cooldown gone: the shade's top edge is 9 rows down, 18 device rows at zoom 2.
            for (int y = 0; y < 36; y++)
            {
                Assert.Equal(y < 18 ? 0 : 0x33, (int)px[y * 36 + 17].R);
            }
        }

        [Fact]
        public void SkillTextShowsMillisecondsAsSecondsForTemplates62_64And70()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // German culture uses a comma as the decimal separator, so "1.5" shows the text is
                // formatted the same way whatever the culture.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                foreach (int id in new[] { 62, 64, 70 })
                {
                    Assert.Equal("Wait 1.5 s", new SkillPro { value = 1500, Template = new Leo1.SkillOptionTemplate { id = id, text = "Wait # s" } }.FormatText());
                }
                // Template 63 fills both # marks with the raw value. After value becomes 7, the
                // first result is still expected.
                SkillPro other = new SkillPro { value = 1500, Template = new Leo1.SkillOptionTemplate { id = 63, text = "#/#" } };
                Assert.Equal("1500/1500", other.FormatText());
                other.value = 7;
                Assert.Equal("1500/1500", other.FormatText());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void HomingShotReachesTheFirstCharacterAndLeavesAc2()
        {
            Char target = new Char { x = 100, y = 30 };
            Char other = new Char { x = -300, y = -300 };
            HomingShot shot = new HomingShot();
            // Both characters go to the front of charVector, and the finally block takes them out
            // again, along with the shot.
            GameScr.charVector.InsertRange(0, new[] { target, other });
            GameScr.homingShots.Add(shot);
            try
            {
                shot.Update();
                Assert.Contains(shot, GameScr.homingShots);
                // The first update keeps the shot. At most 30 more updates are allowed before it
                // must leave homingShots.
                for (int i = 0; i < 30 && GameScr.homingShots.Contains(shot); i++)
                {
                    shot.Update();
                }
                Assert.DoesNotContain(shot, GameScr.homingShots);
            }
            finally
            {
                GameScr.charVector.Remove(target);
                GameScr.charVector.Remove(other);
                GameScr.homingShots.Remove(shot);
            }
        }

        [Fact]
        public void PickupEffectRisesThenReachesItsOwnerAndLeavesFs2()
        {
            PickupEffect fx = new PickupEffect(100, 100, new Char { x = 180, y = 130 });
            // An effect with no owner is expected to leave the list on its first update.
            PickupEffect orphan = new PickupEffect(0, 0, null);
            GameScr.pickupEffects.AddRange(new[] { fx, orphan });
            try
            {
                orphan.Update();
                Assert.DoesNotContain(orphan, GameScr.pickupEffects);
                int ticks = 0;
                while (ticks < 150 && GameScr.pickupEffects.Contains(fx))
                {
                    fx.Update();
                    ticks++;
                }
                // The rise takes 10 to 30 ticks; the timer would end the chase only after 100 more.
                Assert.InRange(ticks, 11, 60);
            }
            finally
            {
                GameScr.pickupEffects.Remove(fx);
                GameScr.pickupEffects.Remove(orphan);
            }
        }

        [Fact]
        public void GroupMembersBindToTheirCharactersAndClear()
        {
            Char me = Char.myChar();
            Char other = new Char { iddb = me.iddb + 1 };
            Char late = new Char { iddb = me.iddb + 2 };
            // A second character with the player's own id, used later to check that rebinding
            // stays with the player.
            Char twin = new Char { iddb = me.iddb };
            GameScr.charVector.Add(other);
            GroupMem mine = new GroupMem(me.iddb, 0, "me", false);
            GroupMem them = new GroupMem(other.iddb, 1, "them", true);
            GroupMem again = new GroupMem(other.iddb, 1, "them", true);
            GroupMem away = new GroupMem(late.iddb, 9, "away", false);
            GroupMem[] mems = { mine, them, again, away };
            try
            {
                Assert.Same(me, mine.chaz);
                Assert.Same(other, them.chaz);
                Assert.Null(away.chaz);
                GameScr.groupMems.AddRange(mems);
                // Both them and again carry other's id, but only them is expected to lose its
                // character.
                GroupMem.ClearCharacter(other.iddb);
                Assert.Null(them.chaz);
                Assert.Same(other, again.chaz);
                // twin and late go ahead of the others. Refreshing keeps mine on the player
                // instead of twin, rebinds them, and binds away now that late is present.
                GameScr.charVector.InsertRange(0, new[] { twin, late });
                GroupMem.RefreshCharacters();
                Assert.Same(me, mine.chaz);
                Assert.Same(other, them.chaz);
                Assert.Same(late, away.chaz);
            }
            finally
            {
                foreach (Char c in new[] { other, late, twin })
                {
                    GameScr.charVector.Remove(c);
                }
                foreach (GroupMem m in mems)
                {
                    GameScr.groupMems.Remove(m);
                }
            }
        }
    }
}
