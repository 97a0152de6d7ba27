using System;
using System.Collections.Generic;

/// <summary>
/// The tags of the ad sequence. PMProvidersManager queues no on_idle ad provider outside it until
/// that provider is asked for; on_start ad providers start whether they are in it or not.
/// </summary>
public static class AdSequenceReader
{
	public static List<string> usedTags = new List<string>();

	/// <summary>
	/// Reads PM_AD_SEQUENCE, remote over local, as tags split by ';' with empties dropped.
	/// </summary>
	public static void ReadSequence()
	{
		string sequence = PluginManager.GetRemoteParameter("PM_AD_SEQUENCE");
		if (sequence == "")
		{
			sequence = PluginManager.GetLocalParameter("PM_AD_SEQUENCE");
		}
		usedTags = new List<string>(sequence.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
	}
}
