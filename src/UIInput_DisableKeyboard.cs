using com.sytelor;
using UnityEngine;

public class UIInput_DisableKeyboard : UIInput
{
	/// <summary>
	/// Update the text based on input.
	/// </summary>

	protected override void Update ()
	{
		// Skips the frame the field was selected in, so the selecting tap is not read as typed
		// text.
		if (!isSelected || mSelectTime == Time.frameCount) return;
		if (mDoInit) Init();

		if (mSelectMe != -1 && mSelectMe != Time.frameCount)
		{
			mSelectMe = -1;
			// Without select-all the selection start equals the end, so the caret lands after the
			// last character.
			mSelectionEnd = string.IsNullOrEmpty(mValue) ? 0 : mValue.Length;
			mDrawStart = 0;
			mSelectionStart = selectAllTextOnFocus ? 0 : mSelectionEnd;
			label.color = activeTextColor;

			// Don't update the drag start when selecting the text in the input field
			Vector2 pos = (UICamera.current != null && UICamera.current.cachedCamera != null) ?
				UICamera.current.cachedCamera.WorldToScreenPoint(label.worldCorners[0]) : label.worldCorners[0];
			// Screen coordinates grow upward but the IME cursor position is measured from the top,
			// so y is flipped.
			pos.y = Screen.height - pos.y;
			Input.imeCompositionMode = IMECompositionMode.On;
			Input.compositionCursorPos = pos;

			UpdateLabel();
			// On the first frame after selection, stop here unless characters already arrived, so
			// the field only draws its focused state.
			if (string.IsNullOrEmpty(Input.inputString))
				return;
		}
		string ime = Input.compositionString;

		// Get the ime composition string and if it's different, update the text
		if (string.IsNullOrEmpty(ime) && !string.IsNullOrEmpty(Input.inputString))
		{
			string s = Input.inputString;

			for (int i = 0; i < s.Length; ++i)
			{
				char ch = s[i];

				// Don't append the backspace character.
				// It's is handled separately by allowing Backspace to repeat.
				if (ch < ' ') continue;

				// Remove emoticons
				if (ch == '\uF700') continue;
				if (ch == '\uF701') continue;
				if (ch == '\uF702') continue;
				if (ch == '\uF703') continue;

				Insert(ch.ToString());
			}
		}
		if (mLastIME != ime)
		{
			// While composing, the selection runs past the committed text by the composition
			// length; with no composition it collapses back to the start.
			mSelectionEnd = string.IsNullOrEmpty(ime) ? mSelectionStart : mValue.Length + ime.Length;
			mLastIME = ime;
			UpdateLabel();
			ExecuteOnChange();
		}

		// Blink the caret
		if (mCaret != null && mNextBlink < RealTime.time)
		{
			// The caret toggles every half second of real time, so it keeps blinking even when the
			// time scale is zero.
			mNextBlink = RealTime.time + 0.5f;

			// Compatibility with the off-screen buffer. Some graphics cards don't update their buffers until rendering has occurred.
			mCaret.enabled = !mCaret.enabled;
		}

		if (isSelected && mLastAlpha != label.finalAlpha) UpdateLabel();
	}
}
