// Stand-in for the NativeShare plugin: logs what would be shared.
using UnityEngine;

public static class NativeShare
{
	public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText)
	{
		Debug.Log("NativeShare: body=\"" + body + "\" file=" + filePath + " url=" + url + " subject=\"" + subject + "\" mime=" + mimeType + " chooser=" + chooser + " chooserText=\"" + chooserText + "\"");
	}
}
