/*
 * Checks the Studio.Utils helpers: typed lookups in parsed dictionaries, money and quantity
 * labels, time splitting and localized durations, the SimpleEncryptDecrypt round trip,
 * colon-separated vector text, and the horizontal grid size. The constructor pins the invariant
 * culture so number text does not depend on the machine. The comma-culture test switches culture
 * and restores it in finally. The duration test writes into LanguageManager.api and BCConfig.Api,
 * and those stay set afterwards.
 */
using System.Globalization;
using Studio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Studio.Utils: the conversions and formats the game's parsing and labels rest on.
    public class UtilsTests
    {
        public UtilsTests()
        {
            // xUnit builds a new instance for every test case, so this runs before each one.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Theory]
        [InlineData(5L, 5)]
        [InlineData("5", 0)]
        [InlineData(null, 0)]
        [InlineData(long.MaxValue, 0)]
        public void GetConvertsNumbersToTheAskedType(object value, int expected)
        {
            // A long that fits converts, so 5L gives 5. A string is not parsed, so "5" gives 0;
            // null gives 0; and long.MaxValue, which cannot fit an int, also gives 0 instead of
            // throwing or wrapping.
            Assert.Equal(expected, new Dictionary<string, object> { ["k"] = value }.Get<int>("k"));
        }

        [Fact]
        public void GetGivesExactTypesAndDefaultsForTheRest()
        {
            var list = new List<object> { 1L };
            var data = new Dictionary<string, object> { ["list"] = list, ["n"] = 3L, ["s"] = "text" };

            // An exact type match returns the same list reference; a different container type
            // gives null.
            Assert.Same(list, data.Get<List<object>>("list"));
            Assert.Null(data.Get<Dictionary<string, object>>("list"));
            // A number is never turned into text, but the same 3L reads as true for bool and as
            // GAME_STATE.TOURNAMENT for the enum.
            Assert.Null(data.Get<string>("n"));
            Assert.True(data.Get<bool>("n"));
            Assert.Equal(GAME_STATE.TOURNAMENT, data.Get<GAME_STATE>("n"));
            Assert.Equal("text", data.Get<string>("s"));
            Assert.Equal(0, data.Get<int>("missing"));
            // A missing key or a null dictionary gives the default instead of throwing.
            Assert.Equal(0, ((Dictionary<string, object>)null).Get<int>("n"));
        }

        [Theory]
        [InlineData(999, "999")]
        [InlineData(1234567, "1.234.567")]
        [InlineData(-1234567, "-1.234.567")]
        public void ToMoneyFormatPutsADotEveryThreeDigits(int value, string expected)
        {
            // For example, -1234567 becomes "-1.234.567": dots every three digits, with the sign
            // kept. The int and long overloads must agree.
            Assert.Equal(expected, value.ToMoneyFormat());
            Assert.Equal(expected, ((long)value).ToMoneyFormat());
        }

        [Theory]
        [InlineData(999, false, "999")]
        [InlineData(1500, false, "1k")]
        [InlineData(2500000, true, "x2m")]
        [InlineData(1234000000, false, "1.234m")]
        [InlineData(7, true, "x7")]
        public void ToQuantityFormatShortensThousandsAndMillions(int value, bool mark, string expected)
        {
            // Values under 1000 are unchanged. 1500 drops its fraction to "1k", 1234000000 keeps
            // three decimals as "1.234m", and mark adds the "x" prefix.
            Assert.Equal(expected, value.ToQuantityFormat(mark));
            Assert.Equal(expected, ((long)value).ToQuantityFormat(mark));
        }

        [Theory]
        [InlineData(0, "00:00", new[] { 0, 0, 0, 0 })]
        [InlineData(90061, "25:01", new[] { 1, 1, 1, 1 })]
        public void TimeFormatsSplitSeconds(int seconds, string hhmm, int[] parts)
        {
            // 90061 is 86400 + 3600 + 60 + 1, so the array is day, hour, minute, second: 1,1,1,1.
            // HHmm folds the day into the hours, giving 25:01.
            Assert.Equal(hhmm, seconds.GetTimeFormatHHmm());
            Assert.Equal(parts, seconds.GetTimeFormatArr());
            Assert.Equal(parts, ((long)seconds).GetTimeFormatArr());
        }

        [Theory]
        [InlineData(90061, "1 days")]
        [InlineData(3725, "1 hours")]
        [InlineData(125, "2 minutes")]
        [InlineData(5, "5 seconds")]
        [InlineData(0, "")]
        public void TimeFormatStringShowsTheLargestUnit(int seconds, string expected)
        {
            // The language is "EN" while the table key is "en", so the test passes only if the
            // lookup matches across case.
            BCConfig.Api.M_Language = "EN";
            LanguageManager.api.SetData(new Dictionary<string, object>
            {
                ["en"] = new Dictionary<string, object>
                {
                    ["ID_GUI_ITEM_DAY_DURATION"] = "{0} days",
                    ["ID_GUI_ITEM_HOUR_DURATION"] = "{0} hours",
                    ["ID_GUI_ITEM_MINUTE_DURATION"] = "{0} minutes",
                    ["ID_GUI_ITEM_SECOND_DURATION"] = "{0} seconds",
                },
            });

            // Only the largest non-zero unit is shown, with the rest dropped. For example, 3725 is
            // 1 h 2 min 5 s and becomes "1 hours"; 0 gives an empty string.
            Assert.Equal(expected, seconds.GetTimeFormatString());
            Assert.Equal(expected, ((long)seconds).GetTimeFormatString());
        }

        [Fact]
        public void SimpleEncryptDecryptRoundTrips()
        {
            // The quotes and non-ASCII letters make the round trip cover more than plain ASCII.
            const string text = "{\"command\": \"LOGIN\", \"nick\": \"Cá vàng\"}";
            var encoded = Utils.SimpleEncryptDecrypt.Encrypt(text);

            Assert.True(Utils.SimpleEncryptDecrypt.HasEncrypt(encoded));
            Assert.False(Utils.SimpleEncryptDecrypt.HasEncrypt(text));
            Assert.Equal(text, Utils.SimpleEncryptDecrypt.Decrypt(encoded));
            // Decrypt given text that was never encoded returns it unchanged, with HasEncrypt
            // telling the two apart.
            Assert.Equal(text, Utils.SimpleEncryptDecrypt.Decrypt(text));
        }

        [Fact]
        public void ToVectorsReadColonSeparatedParts()
        {
            Assert.Equal(new Vector2(1.5f, -2f), "1.5:-2".ToVector2());
            // A wrong part count gives the zero vector. A non-numeric third part is read as 0
            // while the others are kept, and null text gives a zero rotation.
            Assert.Equal(Vector2.zero, "1".ToVector2());
            Assert.Equal(new Vector3(1f, 2f, 0f), "1:2:x".ToVector3());
            Assert.Equal(Vector3.zero, "1:2".ToVector3());
            Assert.Equal(Vector3.zero, "".ToVector3());
            Assert.Equal(Quaternion.Euler(10f, 20f, 30f), "10:20:30".ToQuaternion());
            Assert.Equal(Quaternion.identity, "0:0:0".ToQuaternion());
            Assert.Equal(Quaternion.Euler(0, 0, 0), ((string)null).ToQuaternion());
            Assert.Equal("1.5:-2", new Vector2(1.5f, -2f).Vector2ToString());
            Assert.Equal("1:2:3", new Vector3(1f, 2f, 3f).Vector3ToString());
        }

        [Fact]
        public void ServerDotDecimalsReadTheSameOnACommaCulture()
        {
            // vi-VN uses a comma as its decimal mark, so server values written with dots must be
            // read and written independently of the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("vi-VN");
            try
            {
                // The gift payload nests positions as data[].user_position, one colon-separated
                // string per entry.
                var gift = new Studio.BC.UserGiftPosition().Parse(new Dictionary<string, object>
                {
                    ["data"] = new List<object> { new Dictionary<string, object> { ["user_position"] = new List<object> { "1.5:-2.25:0" } } },
                });

                Assert.Equal(new Vector3(1.5f, -2.25f, 0f), Assert.Single(gift.UserPositions));
                Assert.Equal(new Vector3(1.5f, -2.25f, 0f), "1.5:-2.25:0".ToVector3());
                Assert.Equal("1.5:-2.25", new Vector2(1.5f, -2.25f).Vector2ToString());
            }
            finally
            {
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            }
        }

        [Fact]
        public void HorizontalGroupSizeCountsAPartlyFilledLastColumn()
        {
            var rt = (RectTransform)new GameObject("grid", typeof(RectTransform), typeof(GridLayoutGroup)).transform;
            rt.GetComponent<GridLayoutGroup>().constraintCount = 3;
            // Seven cells with three per column need three columns, rounding up; at
            // GridLayoutGroup's default 100-unit cell and zero spacing that makes 300, whereas
            // rounding down would give only 200.
            for (int i = 0; i < 7; i++) new GameObject("cell").transform.SetParent(rt);
            Utils.SetGroupSizeHorizal(rt);

            Assert.Equal(300f, rt.sizeDelta.x);
        }
    }
}
