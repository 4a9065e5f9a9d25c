// Stand-in for NGUI's UIInput (Tasharen's NGUI asset, not served): the kind of keyboard it asks for, kept as set (no keyboard here), and
// taking the focus away.
public partial class UIInput
{
	public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public KeyboardType keyboardType = KeyboardType.Default;

	public void RemoveFocus() { isSelected = false; }
}
