/*
 * Holds one news entry: its ids and type, a comment, a separate link for each language and
 * platform, and a start/end period kept both as strings and as DateTime values.
 */
using System;
using UnityEngine;

public class NewsoData
{
    public int news_id = 0;

    public int type = 0;
    public NEWSTYPE news_type;
    public string comment;

    public string url_ja_ios;
    public string url_en_ios;
    public string url_es_ios;
    public string url_ja_android;
    public string url_en_android;
    public string url_es_android;

    public string date_start;
    public string date_end;

    public DateTime dt_date_start;
    public DateTime dt_date_end;
}
