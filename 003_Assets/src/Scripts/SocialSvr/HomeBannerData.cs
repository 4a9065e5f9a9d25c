/*
 * Holds one banner's ids, type and URLs, plus a texture that starts as null.
 */
using UnityEngine;


public class HomeBannerData
{
    public int img_id;
    public WEB_BANNER_TYPE type;
    public string url_ja;

    public string imgURL;
    public Texture2D texture = null;
}
