using UnityEngine;
using UnityEngine.UI; // Toggle

// Ada beberapa perbedaan dengan "Toggle > Standart > "On Value Change (Bool)".
// Disini tidak mempunyai Checkmark, karena dianggap sebuah button, untuk
// mempercantik Animation dan Sprite.

// Class untuk ToggleSound.
public class ToggleSound : MonoBehaviour
{
	#region variable(s)
	private SoundManager soundManager;
	public Toggle sfx;
	public Toggle bgm;
	#endregion variable(s)

	private void Start()
	{
		soundManager = SoundManager.instance;
		UpdateIconBGM();
		UpdateIconSFX();
	}

	// Mute / Aktif "OnPointerClick (PointerEventData)".
	public void Toggle(string type)
	{
		// Any type string other than "bgm" or "sfx" is ignored.
		if (type == "bgm")
		{
			soundManager.MuteBGM();
		}
		else if (type == "sfx")
		{
			soundManager.MuteSFX();
		}
	}

	// + Animation BGM / SFX:
	public void UpdateIconBGM()
	{
		// Only the muted state is copied to the UI. An unmuted source leaves the toggle as it is.
		if (soundManager.bgmSource.mute == true)
		{
			bgm.isOn = false;
			soundManager.bgmSource.mute = true;
			// Play Animation.
			bgm.GetComponent<Animator>().Play("Standart Toggle Off");
		}
	}

	/// <summary>
	/// Same as UpdateIconBGM, for the sound-effects source.
	/// </summary>
	public void UpdateIconSFX()
	{
		if (soundManager.sfxSource.mute == true)
		{
			sfx.isOn = false;
			soundManager.sfxSource.mute = true;
			// Play Animation.
			sfx.GetComponent<Animator>().Play("Standart Toggle Off");
		}
	}
}
