/*
 * Converts SmartFox data in both directions, recursing as it goes. FromSFSObject walks an object's
 * keys, and Unwrap turns nested objects and arrays into dictionaries and lists. FromHash walks a
 * dictionary, and Wrap picks an SFSDataType for each value, recursing into dictionaries and lists.
 * Null input on either side gives an empty container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

/// <summary>
/// Converts between SFSObject and the game's dictionaries. Objects become
/// Dictionary&lt;string, object&gt;, SFSArrays become List&lt;object&gt;, and
/// numbers keep their SmartFox type (int, long, double...).
/// </summary>
public static class SfsObjectUtils
{
    public static Dictionary<string, object> FromSFSObject(ISFSObject obj)
    {
        var result = new Dictionary<string, object>();
        if (obj == null) return result;
        foreach (var key in obj.GetKeys())
        {
            result[key] = Unwrap(obj.GetData(key));
        }
        return result;
    }

    /// <summary>
    /// Lists, arrays and other IList values go as SFSArray, nested dictionaries as SFSObject, enums
    /// as int; a value of any other type is sent as its string.
    /// </summary>
    public static SFSObject FromHash(Dictionary<string, object> hash)
    {
        var result = SFSObject.NewInstance();
        if (hash == null) return result;
        foreach (var pair in hash)
        {
            result.Put(pair.Key, Wrap(pair.Value));
        }
        return result;
    }

    private static object Unwrap(SFSDataWrapper wrapper)
    {
        // A missing element or a null payload becomes a null entry.
        if (wrapper == null || wrapper.Data == null) return null;
        switch ((SFSDataType)wrapper.Type)
        {
            case SFSDataType.SFS_OBJECT:
                return FromSFSObject((ISFSObject)wrapper.Data);
            case SFSDataType.SFS_ARRAY:
                var array = (ISFSArray)wrapper.Data;
                var list = new List<object>();
                for (int i = 0; i < array.Size(); i++)
                {
                    list.Add(Unwrap(array.GetWrappedElementAt(i)));
                }
                return list;
        }
        // Every other type, typed arrays included, is returned as the wrapper's own data.
        return wrapper.Data;
    }

    private static SFSDataWrapper Wrap(object value)
    {
        if (value == null) return new SFSDataWrapper(SFSDataType.NULL, null);
        // Enums are sent as their int value; Convert.ToInt32 throws OverflowException for a
        // long-based enum value outside the int range.
        if (value is Enum) value = Convert.ToInt32(value);
        // Types must match exactly, so a Dictionary<string, int> or a uint is not caught here and
        // is sent as its string.
        switch (value)
        {
            case bool _: return new SFSDataWrapper(SFSDataType.BOOL, value);
            case byte _: return new SFSDataWrapper(SFSDataType.BYTE, value);
            case short _: return new SFSDataWrapper(SFSDataType.SHORT, value);
            case int _: return new SFSDataWrapper(SFSDataType.INT, value);
            case long _: return new SFSDataWrapper(SFSDataType.LONG, value);
            case float _: return new SFSDataWrapper(SFSDataType.FLOAT, value);
            case double _: return new SFSDataWrapper(SFSDataType.DOUBLE, value);
            case string _: return new SFSDataWrapper(SFSDataType.UTF_STRING, value);
            case Dictionary<string, object> dictionary: return new SFSDataWrapper(SFSDataType.SFS_OBJECT, FromHash(dictionary));
            // Any IList, arrays included, is wrapped element by element; for example,
            // List<object>{1, "a"} gives an SFSArray of INT 1 and UTF_STRING a.
            case IList list:
                var array = SFSArray.NewInstance();
                foreach (var item in list) array.Add(Wrap(item));
                return new SFSDataWrapper(SFSDataType.SFS_ARRAY, array);
        }
        // A round trip through FromHash and FromSFSObject therefore returns such values as
        // strings, and enums as ints.
        return new SFSDataWrapper(SFSDataType.UTF_STRING, value.ToString());
    }
}
