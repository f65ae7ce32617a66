/*
 * Plays one note as a coroutine on the first installed MIDI output device. It selects this
 * instrument's program, sends note-on at velocity 127, waits the given seconds, then sends
 * note-off.
 */
using UnityEngine;
using System.Collections;
using Midi;

public class Instrument : MonoBehaviour {

    public Midi.Instrument MidiInstrument;
    public Note Fundamental;

    public IEnumerator PlayNote(Note n, float duration, Channel outputChannel) {
        OutputDevice.InstalledDevices[0].SendProgramChange(outputChannel, MidiInstrument);
        OutputDevice.InstalledDevices[0].SendNoteOn(outputChannel, (Pitch)n.IntValue, 127);
        yield return new WaitForSeconds(duration);
        OutputDevice.InstalledDevices[0].SendNoteOff(outputChannel, (Pitch)n.IntValue, 127);
    }
}
