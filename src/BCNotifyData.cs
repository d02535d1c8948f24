/*
 * Holds one notification read from a string-keyed dictionary. The type is always read and cast to
 * EnumNotifyType, while id and tournament_type are read only when those keys exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Studio.Utils;

public class BCNotifyData
{
    public EnumNotifyType Type;
    public int Quantity;
    public int ID;
    public int Tournament_Type;

    public BCNotifyData()
    {

    }

    public BCNotifyData(Dictionary<string, object> data)
    {
        Parse(data);
    }

    public void Parse(Dictionary<string, object> data)
    {
        Type = (EnumNotifyType)data.Get<Int32>("type");
        if (data.ContainsKey("id")) ID = data.Get<int>("id");
        if (data.ContainsKey("tournament_type")) Tournament_Type = data.Get<int>("tournament_type");
    }
}
