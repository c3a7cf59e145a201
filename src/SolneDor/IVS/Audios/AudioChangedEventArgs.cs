using System;

namespace SolneDor.IVS.Audios
{
	/// <summary>
	/// A tile's audio bar changed its volume or its mute state.
	/// </summary>
	public class AudioChangedEventArgs : EventArgs
	{
		public int Volume;
		public bool Mute;

		public AudioChangedEventArgs(int volume, bool mute)
		{
			Volume = volume;
			Mute = mute;
		}
	}

	public delegate void AudioChangedEventHandler(object sender, AudioChangedEventArgs e);
}
