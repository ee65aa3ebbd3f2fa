/*
 * Property attribute that only stores a message and an InfoType for the field it marks.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;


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
