namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Media types of a recording's index and stream properties, which a multiple-frames request
    /// may ask for beside the FRAME_TYPE codes of frames (008 asks for them to learn the bounds of
    /// the recorded data). The first commit names them but gives no numbers; these stay clear of
    /// the FRAME_TYPE codes.
    /// </summary>
    public enum MEDIA_TYPE
    {
        MEDIA_TYPE_STREAM_PROPERTIES_PROGRESSIVE = 80,
        MEDIA_TYPE_INDEX_VIDEO = 81,
        MEDIA_TYPE_INDEX_AUDIO = 82,
        MEDIA_TYPE_INDEX_PROGRESSIVE = 83
    }
}
