/*
 * Adds box identifiers, a photo id, a process string and a date to the base Item fields.
 */
using System;

public class BoxItem : Item
{
    public int BoxId { get; set; }

    public int BoxCategory { get; set; }

    public long PhotoId{ get; set; }

    private string getProcess;

    public string GetProcess
    {
        get { return getProcess; }
        set { getProcess = value;}
    }

    public DateTime GetDate { get; set; }
}
