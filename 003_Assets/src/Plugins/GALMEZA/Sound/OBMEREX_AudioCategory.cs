/*
 * Holds one category's name, stored volume (starting at 1), voice limit and tracked objects; the
 * audio manager changes these fields directly.
 */
using System.Collections.Generic;

public class OBMEREX_AudioCategory
{
	public string name;
	public float volume;
	public List<OBMEREX_AudioObject> playList;
	public int polyphony;

	public OBMEREX_AudioCategory(string _name, int _polyphony)
	{
		this.name = _name;
		this.volume = 1f;
		this.playList = new List<OBMEREX_AudioObject>();
		this.polyphony = _polyphony;
	}
}
