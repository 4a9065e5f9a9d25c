/*
 * Shows a string as a row of animated character tiles and rolls each tile's animation time between
 * 0 and a per-character target. SetText builds one instance per text element, from the digit asset
 * if its first character is in DigitAnimTimeTable and from the letter asset otherwise, spaced
 * m_stride apart. RollIn and RollOut give every tile a start and end time, optionally wait in
 * RollDelay, and Update then samples each tile at an eased point until all are done. It then goes
 * Idle or, with m_autoRollOut after a roll in, starts a roll out.
 */
using UnityEngine;
using System.Globalization;
using System.Collections.Generic;

[AddComponentMenu("BCR/TPS/TPS_UIRollText")]
public class BCR_TPS_UIRollText : MonoBehaviour {
	public GameObject m_letterAsset;
	public GameObject m_digitAsset;

	/// <summary>
	/// animTime is the roll-in target in seconds; startTime and endTime bound the current roll;
	/// timer runs from 0 to 1 at speed per second.
	/// </summary>
	class Letter {
		public GameObject obj;
		public AnimationState animState;
		public float animTime;
		public float startTime;
		public float endTime;
		public float timer;
		public float speed;
		public bool isRoll;
	}

	/// <summary>
	/// Table values are in animation frames, in steps of this many frames.
	/// </summary>
	const float LetterAnimTimeStride = 8f;
	/// <summary>
	/// Characters in neither table, including lower-case letters, get time 0 on the letter asset.
	/// </summary>
	static readonly Dictionary<char, float> LetterAnimTimeTable = new Dictionary<char, float> {
		{'A', 31 * LetterAnimTimeStride},
		{'B', 30 * LetterAnimTimeStride},
		{'C', 29 * LetterAnimTimeStride},
		{'D', 28 * LetterAnimTimeStride},
		{'E', 27 * LetterAnimTimeStride},
		{'F', 26 * LetterAnimTimeStride},
		{'G', 25 * LetterAnimTimeStride},
		{'H', 24 * LetterAnimTimeStride},
		{'I', 23 * LetterAnimTimeStride},
		{'J', 22 * LetterAnimTimeStride},
		{'K', 21 * LetterAnimTimeStride},
		{'L', 20 * LetterAnimTimeStride},
		{'M', 19 * LetterAnimTimeStride},
		{'N', 18 * LetterAnimTimeStride},
		{'O', 17 * LetterAnimTimeStride},
		{'P', 16 * LetterAnimTimeStride},
		{'Q', 15 * LetterAnimTimeStride},
		{'R', 14 * LetterAnimTimeStride},
		{'S', 13 * LetterAnimTimeStride},
		{'T', 12 * LetterAnimTimeStride},
		{'U', 11 * LetterAnimTimeStride},
		{'V', 10 * LetterAnimTimeStride},
		{'W',  9 * LetterAnimTimeStride},
		{'X',  8 * LetterAnimTimeStride},
		{'Y',  7 * LetterAnimTimeStride},
		{'Z',  6 * LetterAnimTimeStride},
		{'.',  5 * LetterAnimTimeStride},
		{'"',  4 * LetterAnimTimeStride},
		{'-',  3 * LetterAnimTimeStride},
		{'?',  2 * LetterAnimTimeStride},
		{'!',  1 * LetterAnimTimeStride}
	};

	/// <summary>
	/// Checked before the letter table, so space, comma, colon, plus and slash use the digit asset.
	/// </summary>
	static readonly Dictionary<char, float> DigitAnimTimeTable = new Dictionary<char, float> {
		{' ',  0 * LetterAnimTimeStride},
		{',',  2 * LetterAnimTimeStride},
		{':',  4 * LetterAnimTimeStride},
		{'+',  8 * LetterAnimTimeStride},
		{'/', 10 * LetterAnimTimeStride},
		{'9', 12 * LetterAnimTimeStride},
		{'8', 14 * LetterAnimTimeStride},
		{'7', 16 * LetterAnimTimeStride},
		{'6', 18 * LetterAnimTimeStride},
		{'5', 20 * LetterAnimTimeStride},
		{'4', 22 * LetterAnimTimeStride},
		{'3', 24 * LetterAnimTimeStride},
		{'2', 26 * LetterAnimTimeStride},
		{'1', 28 * LetterAnimTimeStride},
		{'0', 30 * LetterAnimTimeStride}
	};

	LinkedList<Letter> m_letterList;
	State m_state;
	float m_timer;
	bool m_isRollIn;

	public float m_stride = 32f;
	public int m_rollInSpeed = 10;
	public int m_rollOutSpeed = 10;
	public Vector3 m_scale = Vector3.one;
	public bool m_playOnAwake;
	public string m_text = string.Empty;
	public float m_rollInDelay;
	public bool m_autoRollOut;
	public float m_rollOutDelay;

	void Awake() {
		// Tiles are built here only when text was set in the inspector.
		if (m_text != null && m_text.Length > 0) {
			SetText(m_text);
			if (m_playOnAwake) {
				RollIn();
			}
		}
	}

	void Start() {
	
	}
	
	/// <summary>
	/// Keeps the animation states disabled so the clips never advance on their own; times are set
	/// only by sampling in Update.
	/// </summary>
	void OnEnable() {
		if (m_letterList != null) {
			for (LinkedListNode<Letter> node = m_letterList.First; node != null; node = node.Next) {
				node.Value.animState.enabled = false;
			}
		}
	}

	void Update() {
		switch (m_state) {
			case State.Init:
				break;

			case State.Idle:
				break;

			case State.Roll: {
				int numRoll = 0;
				for (LinkedListNode<Letter> node = m_letterList.First; node != null; node = node.Next) {
					Letter letter = node.Value;
					if (!letter.isRoll) {
						continue;
					}

					// Clamping makes the last sample land exactly on endTime.
					if (letter.timer > 1f) {
						letter.timer = 1f;
					}
					letter.animState.enabled = true;
					letter.animState.time = BCR_TPS_Tween.Interpolate(letter.startTime, letter.endTime, letter.timer, BCR_TPS_Tween.Interpolation.EaseInOut2);
					letter.obj.animation.Sample();
					letter.animState.enabled = false;
					if (letter.timer < 1f) {
						// Uses scaled Time.deltaTime, so a time scale of zero freezes the roll.
						letter.timer += letter.speed * Time.deltaTime;
						numRoll++;
					}
					else {
						letter.isRoll = false;
					}
				}

				// A tile that reaches 1 is counted once more and is sampled at its end on the
				// following frame, so Roll ends one frame after the last tile arrives.
				if (numRoll == 0) {
					if (m_autoRollOut && m_isRollIn) {
						RollOut();
					}
					else {
						m_state = State.Idle;
					}
				}
				break;
			}

			case State.RollDelay:
				// The switch to Roll happens on the frame after the timer reaches zero.
				if (m_timer > 0) {
					m_timer -= Time.deltaTime;
				}
				else {
					m_state = State.Roll;
					break;
				}
				break;
		}
	}

	/// <summary>
	/// Null or empty text leaves the state at Init, and RollIn and RollOut then do nothing.
	/// </summary>
	public void SetText(string a_text) {
		Clear();

		if (a_text == null) {
			return;
		}

		if (a_text == string.Empty) {
			return;
		}

		m_letterList = new LinkedList<Letter>();

		float posX = 0;
		// Text elements keep a surrogate pair or combining sequence as one tile, but only its
		// first char is looked up.
		TextElementEnumerator e = StringInfo.GetTextElementEnumerator(a_text);
		while (e.MoveNext()) {
			string letter = e.Current as string;
			char chrLetter = ' ';
			if (letter != null) {
				chrLetter = letter[0];
			}

			Letter item = new Letter();
			float animTime = 0f;
			// When a key is missing, TryGetValue sets animTime to 0.
			if (DigitAnimTimeTable.TryGetValue(chrLetter, out animTime)) {
				item.obj = Instantiate(m_digitAsset) as GameObject;
			}
			else {
				LetterAnimTimeTable.TryGetValue(chrLetter, out animTime);
				item.obj = Instantiate(m_letterAsset) as GameObject;
			}
			item.obj.transform.SetParentKeepLocalTransform(transform);
			OBMEREX_MeshModifier mod = item.obj.GetComponent<OBMEREX_MeshModifier>();
			if (mod != null) {
				mod.SetScale(m_scale);
			}
			item.obj.transform.localPosition = new Vector3(posX, 0, 0);
			item.obj.animation.Play();
			// The state is found by the default clip's name and disabled right after Play, so the
			// tile stays at time 0 until it is rolled.
			item.animState = item.obj.animation[item.obj.animation.clip.name];
			item.animState.enabled = false;
			// Frames to seconds: 'A' is 31 × 8 = 248 frames, about 8.27 s at 30 fps.
			item.animTime = animTime / item.animState.clip.frameRate;
			m_letterList.AddLast(item);

			posX += m_stride;
		}

		m_state = State.Idle;
	}

	public void Clear() {
		if (m_letterList != null) {
			for (LinkedListNode<Letter> node = m_letterList.First; node != null; node = node.Next) {
				Destroy(node.Value.obj);
			}
		}

		// The list is kept, but Init blocks rolling until SetText builds new tiles.
		m_state = State.Init;
    }

    public void RollIn() {
		if (m_state == State.Init) {
			return;
		}

		for (LinkedListNode<Letter> node = m_letterList.First; node != null; node = node.Next) {
			Letter letter = node.Value;
			// Roll in moves each tile to its character's time; RollOut moves it back to 0.
			Roll(letter, letter.animTime, m_rollInSpeed);
		}
		// Remembered so that the end of the roll knows whether to start an automatic roll out.
		m_isRollIn = true;

		if (m_rollInDelay > 0) {
			m_timer = m_rollInDelay;
			m_state = State.RollDelay;
		}
		else {
			m_state = State.Roll;
		}
	}

	public void RollOut() {
		if (m_state == State.Init) {
			return;
		}

		for (LinkedListNode<Letter> node = m_letterList.First; node != null; node = node.Next) {
			Letter letter = node.Value;
			Roll(letter, 0, m_rollOutSpeed);
		}
		m_isRollIn = false;

		if (m_rollOutDelay > 0) {
			m_timer = m_rollOutDelay;
			m_state = State.RollDelay;
		}
		else {
			m_state = State.Roll;
		}
	}

	void Roll(Letter a_letter, float a_endTime, float a_rollSpeed) {
		a_letter.startTime = a_letter.animState.time;
		a_letter.endTime = a_endTime;
		// A tile already at its target is not restarted.
		float len = Mathf.Abs(a_letter.endTime - a_letter.startTime);
		if (len > 0) {
			a_letter.timer = 0;
			// Every tile moves one 8-frame step per 1/a_rollSpeed seconds; rolling 'A' in from 0
			// at speed 10 gives 10 × 8 / 30 / 8.27 ≈ 0.32 per second at 30 fps, so 31 steps take
			// about 3.1 s.
			a_letter.speed = a_rollSpeed * LetterAnimTimeStride / a_letter.animState.clip.frameRate / len;
			a_letter.isRoll = true;
		}
	}

	/// <summary>
	/// Counts the delay before a roll as active, while IsRolling does not.
	/// </summary>
	public bool IsActive() {
		if (m_state == State.Roll) {
			return true;
		}
		else if (m_state == State.RollDelay) {
			return true;
		}

		return false;
	}

	public bool IsRolling() {
		if (m_state == State.Roll) {
			return true;
		}

		return false;
	}

	enum State {
		Init,
		Idle,
		Roll,
		RollDelay,
	}
}
