// Stand-in for the MIDI output library (namespace Midi): one installed output device that opens and
// closes and prints each message sent to it as one line on standard output. No sound is made.
using System;
using System.Collections.Generic;

namespace Midi {
	public enum Channel { Channel0 }

	// MIDI note numbers, cast from numbers.
	public enum Pitch { }

	// General MIDI program numbers, cast from numbers.
	public enum Instrument { }

	public class OutputDevice {
		public static readonly List<OutputDevice> InstalledDevices = new List<OutputDevice> { new OutputDevice() };

		public bool IsOpen { get; private set; }

		public void Open() {
			IsOpen = true;
			Console.WriteLine("MIDI open");
		}

		public void Close() {
			IsOpen = false;
			Console.WriteLine("MIDI close");
		}

		public void SendProgramChange(Channel channel, Instrument instrument) {
			Console.WriteLine("MIDI program change {0} program {1}", channel, (int)instrument);
		}

		public void SendNoteOn(Channel channel, Pitch pitch, int velocity) {
			Console.WriteLine("MIDI note on {0} pitch {1} velocity {2}", channel, (int)pitch, velocity);
		}

		public void SendNoteOff(Channel channel, Pitch pitch, int velocity) {
			Console.WriteLine("MIDI note off {0} pitch {1} velocity {2}", channel, (int)pitch, velocity);
		}

		public void SilenceAllNotes() {
			Console.WriteLine("MIDI silence all notes");
		}
	}
}
