/*
 * Holds conversion attribution data in plain public string fields, and the class is marked
 * serializable so Unity serialization can fill it. The constructor sets five fields to empty
 * strings and leaves the other five null.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AFConversionEntity
{
    public string install_time;
    public string media_source;
    public string af_status;
    public string af_tranid;
    public string campaign;
    public string campaign_id;
    public string af_c_id;
    public string is_first_launch;
    public string af_message;
    public string af_channel;

    public AFConversionEntity()
    {
        campaign_id = string.Empty;
        af_c_id = string.Empty;
        af_channel = string.Empty;
        media_source = string.Empty;
        af_status = string.Empty;
    }
}
