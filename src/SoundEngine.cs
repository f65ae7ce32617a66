/*
 * Singleton that opens the first MIDI output device and plays motifs note by note on channel 0 at
 * Tempo beats per minute. Interrupt stops all playback.
 */
using UnityEngine;
using System.Collections;
using Midi;

public class SoundEngine : Singleton<SoundEngine> {

    public int Tempo;

	/// <summary>
	/// Determines if each MIDI channel has an active instrument.
	/// </summary>
	int activeChannels;

    float spb;

	void Awake() {
        // Seconds per beat: a Tempo of 120 gives 0.5, so a quarter note lasts 0.5 s.
        spb = 1f / (Tempo / 60f);
		if (!OutputDevice.InstalledDevices[0].IsOpen) {
			OutputDevice.InstalledDevices[0].Open();
		}
	}

    public void Interrupt() {
        StopAllCoroutines();
        OutputDevice.InstalledDevices[0].SilenceAllNotes();
        activeChannels = 0;
    }

	public IEnumerator PlayMotif(Motif m) {
        foreach (Note n in m.Notes) {
            if (n.Pitch >= 0) {
                StoppableCoroutine playNoteCoroutine = new StoppableCoroutine(m.Instrument.PlayNote(n, n.Duration * spb, Channel.Channel0));
                // Registers a callback with the wrapper that sends note-off for this note.
                playNoteCoroutine.AddStopCallback(() => {OutputDevice.InstalledDevices[0].SendNoteOff(Channel.Channel0, (Pitch) n.IntValue, 127); });
                StartCoroutine(playNoteCoroutine);
            }
            // Silent notes still wait their duration, acting as rests.
            yield return new WaitForSeconds(n.Duration * spb);
        }
	}

    void OnApplicationQuit() {
		if(OutputDevice.InstalledDevices[0].IsOpen) {
			OutputDevice.InstalledDevices[0].Close();
		}
    }
}
