using System.Drawing;
using System.Resources;

namespace SolneDor.IVS.GridObjects
{
	/// <summary>
	/// The tiles' icons in Resource1.resx, read as the tiles name them; Constants reads its strings from the
	/// same resources.
	/// </summary>
	internal class Resource1
	{
		private static ResourceManager resourceMan;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new ResourceManager("SolneDor.IVS.GridObjects.Resource1", typeof(Resource1).Assembly);
				return resourceMan;
			}
		}

		internal static Bitmap audio_aktiviert { get { return (Bitmap)ResourceManager.GetObject("audio_aktiviert"); } }
		internal static Bitmap audio_deaktiviert { get { return (Bitmap)ResourceManager.GetObject("audio_deaktiviert"); } }
		internal static Bitmap audio_immer_aktiviert_16x16 { get { return (Bitmap)ResourceManager.GetObject("audio_immer_aktiviert_16x16"); } }
		internal static Bitmap audio_immer_aktiviert_30x30 { get { return (Bitmap)ResourceManager.GetObject("audio_immer_aktiviert_30x30"); } }
		internal static Bitmap audio_immer_aktiviert_roterRand_30x30 { get { return (Bitmap)ResourceManager.GetObject("audio_immer_aktiviert_roterRand_30x30"); } }
		internal static Bitmap audio_keine_Berechtigung { get { return (Bitmap)ResourceManager.GetObject("audio_keine_Berechtigung"); } }
		internal static Bitmap aufzeichnung_alarm { get { return (Bitmap)ResourceManager.GetObject("aufzeichnung_alarm"); } }
		internal static Bitmap aufzeichnung_aus { get { return (Bitmap)ResourceManager.GetObject("aufzeichnung_aus"); } }
		internal static Bitmap aufzeichnung_standard { get { return (Bitmap)ResourceManager.GetObject("aufzeichnung_standard"); } }
		internal static Bitmap gruen_audio_aktiviert { get { return (Bitmap)ResourceManager.GetObject("gruen_audio_aktiviert"); } }
		internal static Bitmap gruen_audio_deaktiviert { get { return (Bitmap)ResourceManager.GetObject("gruen_audio_deaktiviert"); } }
		internal static Bitmap gruen_audio_keine_Berechtigung { get { return (Bitmap)ResourceManager.GetObject("gruen_audio_keine_Berechtigung"); } }
		internal static Bitmap gruen_ptz_aktiviert { get { return (Bitmap)ResourceManager.GetObject("gruen_ptz_aktiviert"); } }
		internal static Bitmap gruen_ptz_aktiviert_von_mir_gesperrt { get { return (Bitmap)ResourceManager.GetObject("gruen_ptz_aktiviert_von_mir_gesperrt"); } }
		internal static Bitmap gruen_ptz_deaktiviert { get { return (Bitmap)ResourceManager.GetObject("gruen_ptz_deaktiviert"); } }
		internal static Bitmap gruen_ptz_deaktiviert_gesperrt { get { return (Bitmap)ResourceManager.GetObject("gruen_ptz_deaktiviert_gesperrt"); } }
		internal static Bitmap gruen_ptz_deaktiviert_von_mir_gesperrt { get { return (Bitmap)ResourceManager.GetObject("gruen_ptz_deaktiviert_von_mir_gesperrt"); } }
		internal static Bitmap gruen_ptz_keine_Berechtigung { get { return (Bitmap)ResourceManager.GetObject("gruen_ptz_keine_Berechtigung"); } }
		internal static Bitmap gruen_schatten { get { return (Bitmap)ResourceManager.GetObject("gruen_schatten"); } }
		internal static Bitmap gruen_zoom_aktiviert { get { return (Bitmap)ResourceManager.GetObject("gruen_zoom_aktiviert"); } }
		internal static Bitmap gruen_zoom_deaktiviert { get { return (Bitmap)ResourceManager.GetObject("gruen_zoom_deaktiviert"); } }
		internal static Bitmap ptz_aktiviert { get { return (Bitmap)ResourceManager.GetObject("ptz_aktiviert"); } }
		internal static Bitmap ptz_aktiviert_von_mir_gesperrt { get { return (Bitmap)ResourceManager.GetObject("ptz_aktiviert_von_mir_gesperrt"); } }
		internal static Bitmap ptz_keine_Berechtigung { get { return (Bitmap)ResourceManager.GetObject("ptz_keine_Berechtigung"); } }
		internal static Bitmap ptz_nicht_aktiviert { get { return (Bitmap)ResourceManager.GetObject("ptz_nicht_aktiviert"); } }
		internal static Bitmap ptz_nicht_aktiviert_gesperrt { get { return (Bitmap)ResourceManager.GetObject("ptz_nicht_aktiviert_gesperrt"); } }
		internal static Bitmap ptz_nicht_aktiviert_von_mir_gesperrt { get { return (Bitmap)ResourceManager.GetObject("ptz_nicht_aktiviert_von_mir_gesperrt"); } }
		internal static Bitmap rot_audio_aktiviert { get { return (Bitmap)ResourceManager.GetObject("rot_audio_aktiviert"); } }
		internal static Bitmap rot_audio_deaktiviert { get { return (Bitmap)ResourceManager.GetObject("rot_audio_deaktiviert"); } }
		internal static Bitmap rot_audio_keine_Berechtigung { get { return (Bitmap)ResourceManager.GetObject("rot_audio_keine_Berechtigung"); } }
		internal static Bitmap rot_ptz_aktiviert { get { return (Bitmap)ResourceManager.GetObject("rot_ptz_aktiviert"); } }
		internal static Bitmap rot_ptz_aktiviert_von_mir_gesperrt { get { return (Bitmap)ResourceManager.GetObject("rot_ptz_aktiviert_von_mir_gesperrt"); } }
		internal static Bitmap rot_ptz_deaktiviert { get { return (Bitmap)ResourceManager.GetObject("rot_ptz_deaktiviert"); } }
		internal static Bitmap rot_ptz_deaktiviert_gesperrt { get { return (Bitmap)ResourceManager.GetObject("rot_ptz_deaktiviert_gesperrt"); } }
		internal static Bitmap rot_ptz_deaktiviert_von_mir_gesperrt { get { return (Bitmap)ResourceManager.GetObject("rot_ptz_deaktiviert_von_mir_gesperrt"); } }
		internal static Bitmap rot_ptz_keine_Berechtigung { get { return (Bitmap)ResourceManager.GetObject("rot_ptz_keine_Berechtigung"); } }
		internal static Bitmap rot_zoom_aktiviert { get { return (Bitmap)ResourceManager.GetObject("rot_zoom_aktiviert"); } }
		internal static Bitmap rot_zoom_deaktiviert { get { return (Bitmap)ResourceManager.GetObject("rot_zoom_deaktiviert"); } }
		internal static Bitmap watermarkingError { get { return (Bitmap)ResourceManager.GetObject("watermarkingError"); } }
		internal static Bitmap watermarkingOK { get { return (Bitmap)ResourceManager.GetObject("watermarkingOK"); } }
		internal static Bitmap watermarkingOff { get { return (Bitmap)ResourceManager.GetObject("watermarkingOff"); } }
		internal static Bitmap zoom_aktiviert { get { return (Bitmap)ResourceManager.GetObject("zoom_aktiviert"); } }
		internal static Bitmap zoom_nicht_aktiviert { get { return (Bitmap)ResourceManager.GetObject("zoom_nicht_aktiviert"); } }
	}
}
