// Stand-in for the sound plug-in: logs the sound that would be played.
using UnityEngine;

public static class SoundManager
{
	public static void PlaySFX(string name, bool loop) => Debug.Log("Sound: " + name + (loop ? " (loop)" : ""));
}
