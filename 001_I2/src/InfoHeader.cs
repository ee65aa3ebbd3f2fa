using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Log = System.Action<int, string>;
using Log2 = System.Action<int>;


public class InfoHeader : PropertyAttribute
{
    public string Message;
    public InfoType Type;

    public InfoHeader(string message, InfoType type)
    {
        Message = message;
        Type = type;
    }
}
