/*
 * Covers small helpers. These are PWDStrengthCheck, the RandomUtil and RandomChar pattern output,
 * and the SelectListItem extensions that add an all entry or set the selection. Also covered are
 * enum-to-list conversion with Description text, HasValues, and Logger writing through log4net.
 * Items builds a fresh two-entry list for each case, so one case's changes to Selected do not leak
 * into another.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using BRINELIO.Common.CollectionsExtensions;
using Xunit;

namespace BRINELIO.Common.Tests.Common
{
    public enum Color
    {
        /// <summary>
        /// Red's text in lists comes from this Description; Green has none and falls back to its
        /// name.
        /// </summary>
        [Description("红色")]
        Red = 1,
        Green = 2
    }

    public class ListAndRandomTests
    {
        private static List<SelectListItem> Items(bool secondSelected)
        {
            return new List<SelectListItem>
            {
                new SelectListItem { Value = 1, Text = "一" },
                new SelectListItem { Value = 2, Text = "二", Selected = secondSelected }
            };
        }

        [Fact]
        public void PasswordStrengthFollowsClassesAndLength()
        {
            // Five cases are checked. Empty is Invalid. Digits only, or two kinds of character in
            // five characters, are Weak. Letters and digits in eight characters are Normal, and
            // letters, digits and symbols in ten are Strong.
            Assert.Equal(Strength.Invalid, PWDStrengthCheck.PasswordStrength(""));
            Assert.Equal(Strength.Weak, PWDStrengthCheck.PasswordStrength("123456"));
            Assert.Equal(Strength.Weak, PWDStrengthCheck.PasswordStrength("abc12"));
            Assert.Equal(Strength.Normal, PWDStrengthCheck.PasswordStrength("abc12345"));
            Assert.Equal(Strength.Strong, PWDStrengthCheck.PasswordStrength("abc123!@#x"));
        }

        [Fact]
        public void RandomPatternsKeepTheirShape()
        {
            // In a pattern, # gives a digit, $ an upper-case letter and * either; other characters
            // such as - are copied as they are.
            Assert.Matches("^[0-9]{2}-[A-Z]{2}$", new RandomUtil("##-$$").GetRandomNum());
            Assert.Matches("^[0-9A-Z]{6}$", new RandomUtil("******").GetRandomNum());
            Assert.Matches("^[0-9]{5}$", RandomUtil.GetRandomNum(5));
            Assert.Matches("^[A-Z]{4}$", RandomUtil.GetRandomLetter(4));
            Assert.Matches("^" + DateTime.Now.ToString("yyyyMMdd") + "[0-9]{7}$", RandomUtil.GenerateOrderId());
            // A negative length is used by its size, so -5 still gives five characters.
            Assert.Matches("^[0-9A-Za-z]{5}$", RandomChar.GetRandomString(-5));
        }

        [Fact]
        public void RandomStringsStayRandomAfterConcurrentCallers()
        {
            var threads = Enumerable.Range(0, 4).Select(_ => new Thread(() =>
            {
                // Many calls run on four threads at once. Afterwards two 16-character strings must
                // still differ, which fails if the shared generator has collapsed into repeating
                // one output, as an unsynchronized System.Random can.
                for (int i = 0; i < 100000; i++) RandomChar.GetRandomString(8);
            })).ToList();
            threads.ForEach(t => t.Start());
            threads.ForEach(t => t.Join());
            Assert.NotEqual(RandomChar.GetRandomString(16), RandomChar.GetRandomString(16));
        }

        [Fact]
        public void AddAllSelectsOnlyWhenNothingElseIsAndNeverTwice()
        {
            var list = Items(false);
            list.AddAll();
            // The second call adds nothing, so the list keeps one all entry. It is placed first
            // with value -1024 and is selected because no other item was.
            list.AddAll();
            Assert.Equal(new[] { -1024, 1, 2 }, list.Select(i => i.Value).ToArray());
            Assert.True(list[0].Selected);

            var selected = Items(true);
            selected.AddAll();
            // An existing selection wins, so the added entry stays unselected.
            Assert.False(selected[0].Selected);

            var noSelect = Items(false);
            noSelect.AddNoSelectAll();
            Assert.Equal("全部", noSelect[0].Text);
            Assert.False(noSelect[0].Selected);

            var back = Items(false);
            back.AddAllOfBack();
            Assert.Equal(-1024, back.Last().Value);
            var old = Items(false);
            old.AddAll_Version_110();
            Assert.Equal(-1024, old[0].Value);
        }

        [Fact]
        public void SetSelectedMarksTheMatchingValue()
        {
            var list = Items(true);
            // SetSelected also clears the earlier selection of 2.
            list.SetSelected(1);
            Assert.Equal(new[] { true, false }, list.Select(i => i.Selected).ToArray());

            var fallback = Items(false);
            // With no match for 9, the old variant selects the first item. With a match it leaves
            // other selections as they were, so both entries end up selected.
            fallback.SetSelected_Version_110(9);
            Assert.True(fallback[0].Selected);
            var kept = Items(true);
            kept.SetSelected_Version_110(1);
            Assert.Equal(new[] { true, true }, kept.Select(i => i.Selected).ToArray());
        }

        [Fact]
        public void EnumListsUseDescriptionsOrNames()
        {
            var items = SelectListExtensions.GetBasicInfoList<Color>();
            Assert.Equal(new[] { "红色:1", "Green:2" }, items.Select(i => i.Text + ":" + i.Value).ToArray());
            Assert.Equal(new[] { "红色", "Green" }, SelectListExtensions.GetList<Color>().Select(i => i.Text).ToArray());
        }

        [Fact]
        public void HasValuesNeedsOneNonBlankString()
        {
            Assert.False(((IEnumerable<string>)null).HasValues());
            Assert.False(new[] { "", " " }.HasValues());
            Assert.True(new[] { "", "a" }.HasValues());
        }

        [Fact]
        public void LogExceptionWritesThroughLog4net()
        {
            var ex = new ApplicationException("logged once");
            Logger.LogException(ex);
            // Last throws if no event carries this exception, which fails the test; the event must
            // also be at Error level.
            var logged = Log.Events().Last(e => e.ExceptionObject == ex);
            Assert.Equal(log4net.Core.Level.Error, logged.Level);
        }
    }
}
