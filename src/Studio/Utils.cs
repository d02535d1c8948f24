/*
 * Static extension helpers for dictionaries, strings, numbers, time spans, GameObjects and layout
 * groups. Values are read out of dictionaries, such as those JsonToDictionary returns, through
 * Get, which converts between primitive and enum types. The To* parsers and the *ToString writers
 * form pairs, so vectors stored as colon-separated text read back with a dot decimal mark. The
 * formatting helpers build on one another: ToQuantityFormat reuses ToMoneyFormat, and
 * GetTimeFormatString reuses GetTimeFormatArr. The hierarchy helpers recurse over a transform's
 * children, and a nested class wraps text in Base64 rounds behind a fixed prefix and can reverse
 * it.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

namespace Studio
{
    public static class Utils
    {
        /// <summary>
        /// get system OS info
        /// </summary>
        public static string GetGameOS()
        {
            // Returns the same fixed string on every platform; nothing here queries the device.
            return "android";
        }


        /// <summary>
        /// Shortcut for the common object-valued dictionary; it forwards to the two-type overload
        /// with object as the value type, so the rules there apply unchanged.
        /// </summary>
        public static T Get<T>(this Dictionary<string, object> h, string key, bool useDefaultIfNotExist = true)
        {
            return Get<T, object>(h, key, useDefaultIfNotExist);
        }

        /// <summary>
        /// Every failure path returns default(T) instead of throwing: a null dictionary, a missing
        /// key, a null value, a type that CanCast rejects, or a conversion that throws. For
        /// example, a stored long 5 read as int passes CanCast and comes back as 5, while a stored
        /// string "5" read as int returns 0 because string is not primitive.
        /// </summary>
        public static T Get<T, T1>(this Dictionary<string, T1> h, string key, bool useDefaultIfNotExist = true)
        {
            if (h == null)
            {
                return default;
            }
            if (!h.ContainsKey(key))
            {
                return default;
            }

            object val = h[key];

            if (val == null)
            {
                return default;
            }
            var typeFrom = val.GetType();
            var typeTo = typeof(T);

            // An exact type match is unboxed directly and skips Convert.
            if (typeFrom == typeTo)
            {
                return (T)val;
            }

            if (typeFrom.CanCast(typeTo))
            {
                try
                {
                    // ChangeType rounds rather than truncates for floating sources, so a stored
                    // double 2.7 read as int gives 3; a value outside the target range, such as a
                    // long above int.MaxValue, throws OverflowException and lands in the catch.
                    return (T)Convert.ChangeType(val, Type.GetTypeCode(typeof(T)));
                }
                catch (Exception e)
                {
                    DebugX.LogWarning($"cast value error with key <{key}> error:: {e.Message}");
                    return default;
                }
            }

            return default;
        }

        /// <summary>
        /// True when the target is assignable from the source (same type, base class or interface),
        /// or when both sides are primitive or enum types; decimal and string are not primitive, so
        /// they pass only through assignability.
        /// </summary>
        public static bool CanCast(this Type p_from, Type p_to)
        {
            if (p_to.IsAssignableFrom(p_from))
            {
                return true;
            }

            return (p_from.IsPrimitive || p_from.IsEnum) && (p_to.IsPrimitive || p_to.IsEnum);
        }



        public static string GetDeviceUniqueIdentifier()
        {
            string deviceId = string.Empty;
            if (string.IsNullOrEmpty(deviceId))
            {
                deviceId = SystemInfo.deviceUniqueIdentifier;
            }
            return deviceId;
        }

        /// <summary>
        /// A dictionary counts as empty when it is null, has no entries, or holds nothing but
        /// exceptKey; e.g. {"cmd": 1} with exceptKey "cmd" is empty, while {"cmd": 1, "id": 2} is
        /// not. An empty exceptKey turns off that third case.
        /// </summary>
        public static bool IsDicNullOrEmpty(this Dictionary<string, object> dic, string exceptKey = "")
        {
            return (dic == null
                || dic.Count == 0
                || (!string.IsNullOrEmpty(exceptKey) && dic.ContainsKey(exceptKey) && dic.Count == 1)
                );
        }

        public static string DictionaryToJson(this Dictionary<string, object> data)
        {
            // Serializes through MiniJSON; JsonToDictionary goes the other way.
            return MiniJSON.Json.Serialize(data);
        }

        /// <summary>
        /// Sets the named layer on the object and then, recursively, on every descendant,
        /// depth-first.
        /// </summary>
        public static void SetLayer(this GameObject go, string layerName)
        {
            if (go == null)
            {
                return;
            }
            go.layer = LayerMask.NameToLayer(layerName);
            int count = go.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                Transform child = go.transform.GetChild(i);
                if (child != null)
                {
                    child.gameObject.SetLayer(layerName);
                }
            }
        }

        public static Dictionary<string, object> JsonToDictionary(this string json)
        {
            // The as cast yields null whenever the parsed JSON is not an object at top level, for
            // example an array or a bare number.
            return MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
        }

        /// <summary>
        /// bool.TryParse accepts only the words true and false, in any letter case, so "True" gives
        /// true but "1" or "yes" fall back to defaultValue.
        /// </summary>
        public static bool ToBool(this object value, bool defaultValue = false)
        {
            bool result = defaultValue;
            bool isParse = bool.TryParse(value.ToString(), out result);
            return isParse ? result : defaultValue;
        }

        /// <summary>
        /// Any nonzero value, negative ones included, maps to true.
        /// </summary>
        public static bool ToBool(this int value)
        {
            if (value == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses colon-separated text such as "1.5:2" into (1.5, 2); parts beyond the second are
        /// ignored, fewer than two parts give zero, and a part that fails to parse becomes 0
        /// through ToFloat.
        /// </summary>
        public static Vector2 ToVector2(this string v)
        {
            string[] p_vArr = v.Split(':');
            if (p_vArr.Length < 2)
            {
                return Vector3.zero;
            }

            return new Vector2(p_vArr[0].ToFloat(), p_vArr[1].ToFloat());
        }

        /// <summary>
        /// Same scheme with three parts, so "1:2:3" gives (1, 2, 3) and "1:2" gives zero;
        /// Vector3ToString writes the matching format.
        /// </summary>
        public static Vector3 ToVector3(this string v)
        {
            if (string.IsNullOrEmpty(v))
            {
                return Vector3.zero;
            }

            string[] p_vArr = v.Split(':');
            if (p_vArr.Length < 3)
            {
                return Vector3.zero;
            }

            return new Vector3(p_vArr[0].ToFloat(), p_vArr[1].ToFloat(), p_vArr[2].ToFloat());
        }

        /// <summary>
        /// The three parts are Euler angles in degrees, so "0:0:0" gives identity, as the
        /// empty-input paths do.
        /// </summary>
        public static Quaternion ToQuaternion(this string v)
        {
            if (string.IsNullOrEmpty(v))
            {
                return Quaternion.Euler(0, 0, 0);
            }
            string[] p_vArr = v.Split(':');
            if (p_vArr.Length < 3)
            {
                return Quaternion.Euler(0, 0, 0);
            }

            // Unity's Quaternion.Euler applies the rotations about z, then x, then y.
            return Quaternion.Euler(p_vArr[0].ToFloat(), p_vArr[1].ToFloat(), p_vArr[2].ToFloat());
        }

        /// <summary>
        /// Float text with a dot decimal mark whatever the culture, as ToVector2 reads it back.
        /// </summary>
        public static string Vector2ToString(this Vector2 v)
        {
            return v.x.ToString(CultureInfo.InvariantCulture) + ":" + v.y.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes x:y:z with invariant-culture floats, so ToVector3, which parses through ToFloat,
        /// reads the same numbers back whatever the device locale.
        /// </summary>
        public static string Vector3ToString(this Vector3 v)
        {
            return v.x.ToString(CultureInfo.InvariantCulture) + ":" + v.y.ToString(CultureInfo.InvariantCulture) + ":" + v.z.ToString(CultureInfo.InvariantCulture);
        }

        #region number and string convention
        /// <summary>
        /// All To* helpers parse value.ToString() and fall back to defaultValue (ToFloat with a dot
        /// decimal mark, as the server sends it, the others with the current culture); a null
        /// value throws NullReferenceException.
        /// </summary>
        public static int ToInt(this object value, int defaultValue = 0)
        {
            int result = defaultValue;
            bool isParse = int.TryParse(value.ToString(), out result);
            return isParse ? result : defaultValue;
        }

        /// <summary>
        /// The default is an int widened to long, so callers can supply defaults only in the int
        /// range.
        /// </summary>
        public static long ToLong(this object value, int defaultValue = 0)
        {
            long result = defaultValue;
            bool isParse = long.TryParse(value.ToString(), out result);
            return isParse ? result : defaultValue;
        }

        public static float ToFloat(this object value, float defaultValue = 0)
        {
            float result = defaultValue;
            // The Float style plus AllowThousands under the invariant culture means "1,234.5"
            // parses as 1234.5 and "1.5e3" as 1500.
            bool isParse = float.TryParse(value.ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result);
            return isParse ? result : defaultValue;
        }

        /// <summary>
        /// Parses with float.TryParse under the current culture and widens the float to double, so
        /// the result carries only float precision.
        /// </summary>
        public static double ToDouble(this object value, float defaultValue = 0)
        {
            float result = defaultValue;
            bool isParse = float.TryParse(value.ToString(), out result);
            return isParse ? result : defaultValue;
        }

        /// <summary>
        /// Hours do not wrap at a day; whole days are folded back in, and leftover seconds are
        /// dropped. E.g. 90061 s gives days 1, hours 1 + 24 = 25 and mins 1, so "25:01"; zero or
        /// negative input gives "00:00".
        /// </summary>
        public static string GetTimeFormatHHmm(this int time)
        {
            // Convert seconds to an hour and minute format
            int seconds = Mathf.FloorToInt(time);

            if (time <= 0)
            {
                return "00:00";
            }

            int days = seconds / 3600 / 24;
            int hours = seconds / 3600 % 24 + days * 24;
            int mins = seconds % 3600 / 60;

            // Pads to two digits; 100 hours or more print all their digits.
            string h = hours <= 0 ? "00" : (hours < 10 ? "0" + hours : hours + string.Empty);
            string m = mins <= 0 ? "00" : (mins < 10 ? "0" + mins : mins + string.Empty);

            // something like "05:10"
            return h + ":" + m;
        }

        /// <summary>
        /// Splits seconds into {days, hours, mins, secs}, each unit wrapped to its range; 90061
        /// gives {1, 1, 1, 1}, and nonpositive input gives all zeros. GetTimeFormatString reads
        /// this array by index.
        /// </summary>
        public static int[] GetTimeFormatArr(this int time)
        {
            // Convert seconds to a day, hour, minute and second format
            int seconds = Mathf.FloorToInt(time);

            if (time <= 0)
            {
                return new int[4] { 0, 0, 0, 0 };
            }

            int days = seconds / 3600 / 24;
            int hours = seconds / 3600 % 24;
            int mins = seconds % 3600 / 60;
            int secs = seconds % 60;

            return new int[4] { days, hours, mins, secs };
        }

        /// <summary>
        /// Same split as the int overload, after the seconds are narrowed to int through
        /// Mathf.FloorToInt.
        /// </summary>
        public static int[] GetTimeFormatArr(this long time)
        {
            // Convert seconds to a day, hour, minute and second format
            int seconds = Mathf.FloorToInt(time);

            if (time <= 0)
            {
                return new int[4] { 0, 0, 0, 0 };
            }

            int days = seconds / 3600 / 24;
            int hours = seconds / 3600 % 24;
            int mins = seconds % 3600 / 60;
            int secs = seconds % 60;

            return new int[4] { days, hours, mins, secs };
        }

        /// <summary>
        /// Shows only the largest nonzero unit, looking up a localized text with the count as its
        /// argument: 90061 s picks the day key with "1", and 3599 s picks the minute key with "59".
        /// Zero or negative input returns an empty string.
        /// </summary>
        public static string GetTimeFormatString(this int expValue)
        {
            int[] arr = GetTimeFormatArr(expValue);
            int days = arr[0];
            if (days > 0)
            {
                return LanguageManager.api.GetKey("ID_GUI_ITEM_DAY_DURATION", new string[] { days + string.Empty });
            }

            int hours = arr[1];
            if (hours > 0)
            {
                return LanguageManager.api.GetKey("ID_GUI_ITEM_HOUR_DURATION", new string[] { hours + string.Empty });
            }

            int mins = arr[2];
            if (mins > 0)
            {
                return LanguageManager.api.GetKey("ID_GUI_ITEM_MINUTE_DURATION", new string[] { mins + string.Empty });
            }

            int secs = arr[3];
            if (secs > 0)
            {
                return LanguageManager.api.GetKey("ID_GUI_ITEM_SECOND_DURATION", new string[] { secs + string.Empty });
            }

            return string.Empty;
        }

        /// <summary>
        /// Same choice of unit as the int overload, over the long split.
        /// </summary>
        public static string GetTimeFormatString(this long expValue)
        {
            int[] arr = GetTimeFormatArr(expValue);
            int days = arr[0];
            if (days > 0)
            {
                return LanguageManager.api.GetKey("ID_GUI_ITEM_DAY_DURATION", new string[] { days + string.Empty });
            }

            int hours = arr[1];
            if (hours > 0)
            {
                return LanguageManager.api.GetKey("ID_GUI_ITEM_HOUR_DURATION", new string[] { hours + string.Empty });
            }

            int mins = arr[2];
            if (mins > 0)
            {
                return LanguageManager.api.GetKey("ID_GUI_ITEM_MINUTE_DURATION", new string[] { mins + string.Empty });
            }

            int secs = arr[3];
            if (secs > 0)
            {
                return LanguageManager.api.GetKey("ID_GUI_ITEM_SECOND_DURATION", new string[] { secs + string.Empty });
            }

            return string.Empty;
        }



        public static string GenerateFakeVersionForWeb()
        {
            // The tt specifier adds the current culture's AM/PM designator after the seconds; the
            // value changes once per second.
            return "rnd=" + System.DateTime.Now.ToString("yyyyMMddHHmmsstt");
        }

        /// <summary>
        /// format 1000 -> 1.000
        /// </summary>
        public static string ToMoneyFormat(this long val)
        {
            // Works on the magnitude and puts the sign back at the end, so the grouping never sees
            // a minus sign.
            var tempVal = val;
            var isNegative = false;
            if (tempVal < 0)
            {
                isNegative = true;
                tempVal = tempVal * -1;
            }
            string str = tempVal.ToString();

            int strLength = str.Length;
            // Walks back from the end and inserts a dot before each group of three digits: 1234567
            // has length 7, so a dot goes in at 4 ("1234.567") and then at 1 ("1.234.567"); the
            // loop stops once three or fewer digits remain on the left.
            while (strLength > 3)
            {
                strLength -= 3;
                if (tempVal < 0 && strLength == 1)
                {
                    return str;
                }
                str = str.Insert(strLength, ".");
            }
            if (isNegative)
            {
                str = "-" + str;
            }
            return str;
        }

        public static string ToMoneyFormat(this int val)
        {
            // Widening to long first lets int.MinValue be negated without overflow; the rest
            // matches the long overload.
            var tempVal = (long)val;
            var isNegative = false;
            if (tempVal < 0)
            {
                isNegative = true;
                tempVal = tempVal * -1;
            }
            string str = tempVal.ToString();

            int strLength = str.Length;
            while (strLength > 3)
            {
                strLength -= 3;
                if (tempVal < 0 && strLength == 1)
                {
                    return str;
                }
                str = str.Insert(strLength, ".");
            }
            if (isNegative)
            {
                str = "-" + str;
            }
            return str;
        }

        /// <summary>
        /// format 1000 -> 1k
        /// </summary>
        public static string ToQuantityFormat(this int val, bool isShowMark = false)
        {
            // Divides by a million or a thousand with integer truncation before grouping, so 1500
            // gives "1k", 2500000 gives "2m" and 1234567890 gives "1.234m"; isShowMark prefixes
            // "x". Negative values never reach the k or m branches and are grouped whole, e.g.
            // -5000 gives "-5.000".
            string formatedVal = string.Empty;
            if (isShowMark)
            {
                if (val >= 1000000)
                {
                    int valM = val / 1000000;
                    formatedVal = "x" + ToMoneyFormat(valM) + "m";
                }
                else if (val >= 1000)
                {
                    int valK = val / 1000;
                    formatedVal = "x" + ToMoneyFormat(valK) + "k";
                }
                else
                {
                    formatedVal = "x" + ToMoneyFormat(val);
                }
            }
            else
            {
                if (val >= 1000000)
                {
                    int valM = val / 1000000;
                    formatedVal = ToMoneyFormat(valM) + "m";
                }
                else if (val >= 1000)
                {
                    int valK = val / 1000;
                    formatedVal = ToMoneyFormat(valK) + "k";
                }
                else
                {
                    formatedVal = ToMoneyFormat(val);
                }
            }

            return formatedVal;
        }

        /// <summary>
        /// Same thresholds and output as the int overload, for long values.
        /// </summary>
        public static string ToQuantityFormat(this long val, bool isShowMark = false)
        {
            string formatedVal = string.Empty;
            if (isShowMark)
            {
                if (val >= 1000000)
                {
                    long valM = val / 1000000;
                    formatedVal = "x" + ToMoneyFormat(valM) + "m";
                }
                else if (val >= 1000)
                {
                    long valK = val / 1000;
                    formatedVal = "x" + ToMoneyFormat(valK) + "k";
                }
                else
                {
                    formatedVal = "x" + ToMoneyFormat(val);
                }
            }
            else
            {
                if (val >= 1000000)
                {
                    long valM = val / 1000000;
                    formatedVal = ToMoneyFormat(valM) + "m";
                }
                else if (val >= 1000)
                {
                    long valK = val / 1000;
                    formatedVal = ToMoneyFormat(valK) + "k";
                }
                else
                {
                    formatedVal = ToMoneyFormat(val);
                }
            }

            return formatedVal;
        }

        // format 10000 -> 10K
        public static string GetMoneyFormatWithString(this int value, string signDefault = ".")
        {
            // The last three digits are dropped without rounding, so 1999 gives "1K"; what remains
            // is grouped with signDefault.
            string moneyStr = value.ToString();
            if (moneyStr.Length < 4)
            {
                // format 999 -> 999
                return moneyStr;
            }
            // remove 3 last
            moneyStr = moneyStr.Substring(0, moneyStr.Length - 3);

            // format 10000000 -> 10.000.000
            int strLength = moneyStr.Length;
            while (strLength > 3)
            {
                strLength -= 3;
                moneyStr = moneyStr.Insert(strLength, signDefault);
            }

            // format 10.000 -> 10M
            if (moneyStr.EndsWith(signDefault + "000"))
            {
                return moneyStr.Substring(0, moneyStr.Length - (signDefault.Length + 3)) + "M";
            }
            return moneyStr + "K";
        }

        /// <summary>
        /// Same trimming and grouping as the int overload, but with no step to M, so 5000000 gives
        /// "5.000K".
        /// </summary>
        public static string GetMoneyFormatWithString(this long value, string signDefault = ".")
        {
            string moneyStr = value.ToString();
            if (moneyStr.Length < 4)
            {
                // format 999 -> 999
                return moneyStr;
            }
            // remove 3 last
            moneyStr = moneyStr.Substring(0, moneyStr.Length - 3);

            // format 10000000 -> 10.000.000
            int strLength = moneyStr.Length;
            while (strLength > 3)
            {
                strLength -= 3;
                moneyStr = moneyStr.Insert(strLength, signDefault);
            }

            return moneyStr + "K";
        }

        /// <summary>
        /// Strips every dot and parses the rest, so "1.234.567" gives 1234567; text that still
        /// fails, such as "12K", gives 0 through ToInt.
        /// </summary>
        public static int FromMoneyToInt(this string val)
        {
            string[] listChar = val.Split('.');
            string tmp = string.Empty;
            foreach (string ch in listChar)
            {
                tmp += ch;
            }

            return ToInt(tmp);
        }

        /// <summary>
        /// just support for RGBA
        /// </summary>
        public static Color ColorFromHex(this string hex)
        {
            if (string.IsNullOrEmpty(hex))
            {
                return Color.white;
            }
            Color tmp;
            bool isOk = ColorUtility.TryParseHtmlString(hex, out tmp);
            // Unparsable text falls back to white, the same as empty input.
            if (!isOk)
            {
                tmp = Color.white;
            }
            return tmp;
        }
        #endregion

        public static void ResetShaderAllChild(this GameObject go)
        {
            if (go == null)
            {
                return;
            }
            go.transform.ResetShaderAllChild();
        }

        /// <summary>
        /// Resets this transform first and then each child subtree in index order, so the whole
        /// hierarchy is covered depth-first.
        /// </summary>
        public static void ResetShaderAllChild(this Transform tran)
        {
            tran.ResetShader();
            var count = tran.childCount;
            if (count == 0)
            {
                return;
            }

            for (int i = 0; i < count; i++)
            {
                Transform child = tran.GetChild(i);
                if (child == null)
                {
                    continue;
                }

                child.ResetShaderAllChild();
            }
        }

        /// <summary>
        /// Reassigns each material's shader by looking it up again by name with Shader.Find. This
        /// covers a Renderer's shared materials, an Image's material and a Spine SkeletonGraphic's
        /// material, on this transform only.
        /// </summary>
        public static void ResetShader(this Transform tran)
        {
            Renderer skin = tran.GetComponent<Renderer>();
            if (skin != null && skin.sharedMaterials != null)
            {
                // These are shared materials, so the reassigned shader reaches every object that
                // uses the same material asset.
                foreach (Material item in skin.sharedMaterials)
                {
                    if (item != null)
                    {
                        item.shader = Shader.Find(item.shader.name);
                    }
                }
            }

            Image image = tran.GetComponent<Image>();
            if (image != null && image.material != null)
            {
                image.material.shader = Shader.Find(image.material.shader.name);
            }

            Spine.Unity.SkeletonGraphic graphic = tran.GetComponent<Spine.Unity.SkeletonGraphic>();
            if (graphic != null && graphic.material != null)
            {
                graphic.material.shader = Shader.Find(graphic.material.shader.name);
            }
        }

        /// <summary>
        /// The children are copied into a list before any is destroyed; Object.Destroy takes effect
        /// only after the current frame's update, so the children still sit under the parent until
        /// then.
        /// </summary>
        public static void ClearAllChild(this Transform tfParent)
        {
            List<Transform> ltrans = new List<Transform>();
            if (tfParent == null)
            {
                return;
            }

            foreach (Transform tfChild in tfParent)
            {
                ltrans.Add(tfChild);
            }

            for (int i = 0; i < ltrans.Count; i++)
            {
                GameObject.Destroy(ltrans[i].gameObject);
            }
        }

        /// <summary>
        /// Destroy the child gameobjects of the parent that have the given name
        /// </summary>
        public static void ClearAllChild(Transform tfParent, string childName)
        {
            foreach (Transform tfChild in tfParent)
            {
                if (tfChild.gameObject.name == childName)
                {
                    GameObject.Destroy(tfChild.gameObject);
                }
            }
        }

        /// <summary>
        /// An tat ca cac gameobject child cua paran 
        /// </summary>
        public static void HideAllChild(Transform tfParent)
        {
            // Only direct children are deactivated; deeper descendants keep their own active flag
            // but become inactive in the hierarchy through their parent.
            foreach (Transform tfChild in tfParent)
            {
                tfChild.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Collects components of type T depth-first in pre-order, starting with the object itself;
        /// GetComponent takes only the first match on each object, and inactive objects are visited
        /// too because the walk follows transforms.
        /// </summary>
        public static List<T> GetChildsWidthType<T>(this GameObject go) where T : Component
        {
            List<T> list = new List<T>();
            if (go == null)
            {
                return list;
            }

            T com = go.GetComponent<T>();
            if (com != null)
            {
                list.Add(com);
            }

            var tran = go.transform;
            int count = tran.childCount;
            for (int i = 0; i < count; i++)
            {
                list.AddRange(tran.GetChild(i).gameObject.GetChildsWidthType<T>());
            }

            return list;
        }

        /// <summary>
        /// Expects a GridLayoutGroup on rt whose constraintCount is the count per row. Rows round
        /// up, and each row adds one cell height plus one spacing, plus 16: 7 children at 3 per row
        /// with cells 100 high and spacing 10 give 3 rows and 3 × 110 + 16 = 346.
        /// </summary>
        public static void SetGroupSizeVertical(RectTransform rt)
        {
            GridLayoutGroup layoutGroup = rt.GetComponent<GridLayoutGroup>();
            int count = rt.childCount;
            int rows = count / layoutGroup.constraintCount;
            if (count % layoutGroup.constraintCount != 0)
            {
                rows += 1;
            }
            float height = (layoutGroup.cellSize.y * rows) + (layoutGroup.spacing.y * rows) + 16;
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, height);
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, 0);
        }

        /// <summary>
        /// Columns round up, e.g. 7 children at 3 per column make 3 columns; one spacing is taken
        /// off when there are two or more.
        /// </summary>
        public static void SetGroupSizeHorizal(RectTransform rt)
        {
            GridLayoutGroup layoutGroup = rt.GetComponent<GridLayoutGroup>();
            int count = rt.childCount;
            // Integer ceiling division: (7 + 3 - 1) / 3 = 3.
            int rows = (count + layoutGroup.constraintCount - 1) / layoutGroup.constraintCount;
            // With 3 columns, cells 100 wide and spacing 10, this is 330, less one spacing, for a
            // width of 320; only the x size and the x position are set.
            float height = (layoutGroup.cellSize.x * rows) + (layoutGroup.spacing.x * rows);
            if (rows > 1)
            {
                height -= layoutGroup.spacing.x;
            }
            rt.sizeDelta = new Vector2(height, rt.sizeDelta.y);
            rt.anchoredPosition = new Vector2(0, rt.anchoredPosition.y);
        }

        /// <summary>
        /// Fix bug WebGL + Brower  input do not match with conversation
        /// </summary>
        public static void SetWebGLInput(bool isActive)
        {
        }

        public static void OpenURL(string url)
        {
            Application.OpenURL(url);
        }

        #region Embeders
        /// <summary>
        /// Pretty-prints nested lists and dictionaries recursively, with one tab per nesting level:
        /// a list of 1 and 2 yields "[\n\t1,\n\t2]". Primitives print bare, null prints "null", and
        /// anything else, strings included, prints as ToString after the level's tabs.
        /// </summary>
        public static string DeepTrace(this object p_obj, int p_level = 0)
        {
            string tab = "\t".Duplicate(p_level);
            if (p_obj == null)
            {
                return "null";
            }

            if (p_obj.GetType().IsPrimitive)
            {
                return p_obj.ToString();
            }

            if (p_obj is System.Collections.IList)
            {
                System.Collections.IList ls = p_obj as System.Collections.IList;
                string result = tab + "[";
                for (int i = 0; i < ls.Count; i++)
                {
                    result += (i > 0 ? ",\n" : "\n") + tab + "\t" + ls[i].DeepTrace(p_level + 1);
                }
                return result + "]";
            }
            else
            if (p_obj is System.Collections.IDictionary)
            {
                System.Collections.IDictionary ls = p_obj as System.Collections.IDictionary;
                string result = tab + "{";
                bool isFirtStep = true;
                foreach (System.Collections.DictionaryEntry itm in ls)
                {
                    // Dictionary keys are written with their plain ToString; only the values
                    // recurse.
                    result += (isFirtStep ? "\n" : ",\n") + tab + "\t" + itm.Key + ":" + itm.Value.DeepTrace(p_level + 1);
                    isFirtStep = false;
                }
                return result + "}";
            }
            else
            {
                return tab + p_obj;
            }
        }

        /// <summary>
        /// Concatenates p_str p_nTimes times; zero or a negative count gives an empty string.
        /// </summary>
        public static string Duplicate(this string p_str, int p_nTimes)
        {
            string rs = string.Empty;
            for (int i = 0; i < p_nTimes; i++)
            {
                rs += p_str;
            }
            return rs;
        }
        #endregion
        /// <summary>
        /// All state lives in static fields, so instances add nothing. Encrypt UTF-8 encodes and
        /// Base64s the text, adds deep further Base64 rounds and puts tempTextBegin in front;
        /// Decrypt peels these off in reverse order.
        /// </summary>
        public class SimpleEncryptDecrypt
        {
            private static int tempTextLength;
            private static string tempTextBegin = "poklhbmnqweopk";

            private static int deep;

            public SimpleEncryptDecrypt()
            {
            }

            public static string Encrypt(string text)
            {
                // encode
                byte[] tempByte = System.Text.Encoding.UTF8.GetBytes(text);
                string encodedText = System.Convert.ToBase64String(tempByte);

                encodedText = Encrypt2(encodedText);
                encodedText = tempTextBegin + encodedText;
                return encodedText;
            }

            private static string Encrypt2(string encodedText)
            {
                for (int i = 0; i < deep; i++)
                {
                    // encode
                    byte[] tempByte = System.Text.Encoding.UTF8.GetBytes(encodedText);
                    encodedText = System.Convert.ToBase64String(tempByte);
                }
                return encodedText;
            }

            /// <summary>
            /// Text without the prefix comes back unchanged, so plain and wrapped values can pass
            /// through the same call; HasEncrypt runs the same prefix test.
            /// </summary>
            public static string Decrypt(string encodedText)
            {
                if (!encodedText.StartsWith(tempTextBegin))
                {
                    return encodedText;
                }
                encodedText = encodedText.Substring(tempTextBegin.Length, encodedText.Length - tempTextBegin.Length);
                encodedText = Decrypt2(encodedText);
                // tempTextLength characters are trimmed from the end before the last Base64
                // decode.
                encodedText = encodedText.Substring(0, encodedText.Length - tempTextLength);
                byte[] tempByte = System.Convert.FromBase64String(encodedText);
                return System.Text.Encoding.UTF8.GetString(tempByte, 0, tempByte.Length);
            }

            /// <summary>
            /// Undoes Encrypt2 one round at a time, so both loops must run the same deep count.
            /// </summary>
            private static string Decrypt2(string decodedText)
            {
                for (int i = 0; i < deep; i++)
                {
                    // decode
                    byte[] tempByte = System.Convert.FromBase64String(decodedText);
                    decodedText = System.Text.Encoding.UTF8.GetString(tempByte, 0, tempByte.Length);
                }
                return decodedText;
            }

            public static bool HasEncrypt(string encodedText)
            {
                return (encodedText.StartsWith(tempTextBegin));
            }
        }
    }
}
