namespace SolneDor.IVS.GridObjects
{
	/// <summary>
	/// Frame types an old-style archive tile tells apart: the stream's audio frames (FRAME_TYPE.AUDIO)
	/// and the code of a picture that is no frame of the stream (the tile's background image).
	/// </summary>
	public enum FileType : byte
	{
		FileTypeAdpcm = 16,
		FileTypeInvalid = 255
	}
}
