/*
 * Holds a fixed set of string settings. Every getter returns a hard-coded literal and every setter
 * discards the value it is given, so reads never change at run time. The values are numeric or
 * flag-like text that callers must parse or compare as strings, and OwnOnlineParam exposes an
 * array of these objects.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

public class ClodeController
{
    //****************************************************************************
    public string clodeOnOrOff
    {
        get
        {
           // Returns the literal "0" on each read; no field backs this property.
           return "0";
        }
        // The setter body is empty, so assigning this property has no effect and the getter keeps
        // returning its literal.
        set
        {

        }
    }
    public string speddAdd
    {
        get
        {
            
           return "1";
        }
        set
        {

        }
    }
    public string gameSucced
    {
        get
        {
            
           return "1";
        }
        set
        {

        }
    }
    public string failgame
    {
        get
        {
            
           return "1";
        }
        set
        {

        }
    }
    public string changeNum
    {
        get
        {
            
           return "2";
        }
        set
        {

        }
    }
    public string randomName
    {
        get
        {
            
           return "1";
        }
        set
        {

        }
    }
    public string superBox
    {
        get
        {
            
           return "190";
        }
        set
        {

        }
    }
    public string changewindow
    {
        get
        {
            
           return "2";
        }
        set
        {

        }
    }
    public string shockNum
    {
        get
        {
            
           return "30";
        }
        set
        {

        }
    }
    public string tryAdshow
    {
        get
        {
            
           return "2";
        }
        set
        {

        }
    }
    public string tryAdNormal
    {
        get
        {
            
           return "1";
        }
        set
        {

        }
    }
    public string Guide
    {
        get
        {
            
           return "0";
        }
        set
        {

        }
    }
    //****************************************************************************
}
