/*
 * Subclass of NGUI's UIFont that adds no members, so it behaves like UIFont.
 */
using UnityEngine;

public class OBMEREX_UIFont : UIFont
{
}
